using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Names the NucleicAcid_1 / NucleicAcid_2 / mRNA machines read. An alias reads and writes
    // the property of the first name (one store per value); the others are values only these
    // machines take.
    public partial class DispenseMParam
    {
        [JsonIgnore] public float ParamX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float ParamY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public int Param_CH { get => armId; set => armId = value; }
        [JsonIgnore] public float Param_DispenseZcoordinate { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float Param_DispenseMaxZcoordinate { get => wellBottomzAxisVal; set => wellBottomzAxisVal = value; }
        [JsonIgnore] public float Param_ZMoveSpeed { get => dispenseEnterSpeed; set => dispenseEnterSpeed = value; }
        [JsonIgnore] public float Param_ZBackSpeed { get => dispenseOutSpeed; set => dispenseOutSpeed = value; }
        [JsonIgnore] public int Param_BeforeAbsorbOrDelayTime { get => beforeDispenseDelay; set => beforeDispenseDelay = value; }
        [JsonIgnore] public int Param_AfterDispenseDelayTime { get => dispenseDelay; set => dispenseDelay = value; }
        [JsonIgnore] public bool Param_DetectionOfLiquidLevel { get => isSurvey; set => isSurvey = value; }
        [JsonIgnore] public float Param_DetectionLiquidLevelSpeed { get => surveySpeed; set => surveySpeed = value; }
        [JsonIgnore] public float Param_LiquidHeight { get => wellzAxisVal; set => wellzAxisVal = value; }
        [JsonIgnore] public bool Param_DropTip_IsEnabled { get => isKnockWall; set => isKnockWall = value; }
        [JsonIgnore] public int Param_DropTip_Direction { get => knockDirection; set => knockDirection = value; }
        [JsonIgnore] public float Param_DropTipDistance { get => knockWellxOryAxisVal; set => knockWellxOryAxisVal = value; }
        [JsonIgnore] public float Param_BackOffSpeed { get => knockSpeed; set => knockSpeed = value; }
        [JsonIgnore] public int Param_DropTipDelayAfterPipetteDrops { get => knockWallDelay; set => knockWallDelay = value; }
        public float Param_BackOffValue { get; set; }
        public bool Param_MixAspirateHeight_IsEnabled { get; set; }
        public float Param_MixAspirateHeight { get; set; }
        public bool Param_BackSeek_IsEnabled { get; set; }
        public int Param_BackSeek_Step { get; set; }
        public int[] Param_BackSeek_BeginPoints { get; set; }
        public int[] Param_BackSeek_EndPoints { get; set; }
        public float[] Param_BackSeek_SeekIntervals { get; set; }
        public float[] Param_BackSeek_EndIntervals { get; set; }
        public float[] Param_BackSeek_IndentationValues { get; set; }
        public float[] Param_BackSeek_MovementOffsets { get; set; }
        public float[] Param_BackSeek_DispenseIndentationValues { get; set; }
        public float[] Param_BackSeek_DispenseMovementOffsets { get; set; }
        public float Param_BackSeek_AspirationDistance { get; set; }
        public float Param_BackSeek_HAspirationInterval { get; set; }
        public float Param_BackSeek_SeekHeight { get; set; }
        public float[] Param_BackSeek_HAspirationIntervals { get; set; }
        public float[] Param_BackSeek_SeekHeights { get; set; }
        public float Param_DistanceOfCollision { get; set; }
        public float Param_LiquidSafeHeight { get; set; }
        public float Param_DetectionDistance { get; set; }
        public int Param_WhichCapacityOfDetectionLiquidLevelDetector { get; set; }
        public bool Param_StartSafeHeight_IsEnabled { get; set; }
        public float Param_StartSafeHeight { get; set; }
        public float Param_StartLiquidSafeHeight { get; set; }
        public bool Param_Strong { get; set; }
        public bool Param_IsInvalidPosition { get; set; }
        public int Param_BackSeek_Direction { get; set; }
        public int Param_BackSeek_SeekAfterDispenseDirection { get; set; }
        public bool Param_BackSeek_IsSLAD { get; set; }
        public float Param_BackSeek_SeekStep { get; set; }
        public int Param_BackSeek_SeekNum { get; set; }
        public float Param_BackSeek_IntervalCoordinate { get; set; }
        public float Param_BackSeek_SeekIntervalTime { get; set; }
        public float Param_BackSeek_SeekNum_AfterDispense { get; set; }
        public float Param_BackSeek_HDropIntervalZcoordinate { get; set; }
        public float Param_BackSeek_HAspirationIntervalZcoordinate { get; set; }
    }
}
