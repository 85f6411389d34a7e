using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Second names that MachineX3.Mix(MixMParamSH) reads; each one reads and writes the
    // property of the first name, so there is one store per value.
    public partial class MixMParamSH
    {
        [JsonIgnore] public int[] RowCols { get => channelId; set => channelId = value; }
        [JsonIgnore] public float BaseVol { get => mixvolume; set => mixvolume = value; }
        [JsonIgnore] public int RepeatCycle { get => mixCount; set => mixCount = value; }
        [JsonIgnore] public float[] TubeZs { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float CorrectionOffsetX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float CorrectionOffsetY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float BottomZ { get => wellBottomzAxisVal; set => wellBottomzAxisVal = value; }
        [JsonIgnore] public float LiquidZ { get => wellzAxisVal; set => wellzAxisVal = value; }
        [JsonIgnore] public float TravelZ { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public bool FollowLiquid { get => isMixFollowup; set => isMixFollowup = value; }
        [JsonIgnore] public float FollowSpeed { get => followupSpeed; set => followupSpeed = value; }
        [JsonIgnore] public float RowPitch { get => yChannelGapVal; set => yChannelGapVal = value; }
        [JsonIgnore] public bool IsPickupTip { get => isSurvey; set => isSurvey = value; }
        [JsonIgnore] public float TipCornerOffsetX { get => surveyInitzVal; set => surveyInitzVal = value; }
        [JsonIgnore] public float TipCornerOffsetY { get => surveyMaxzVal; set => surveyMaxzVal = value; }
        [JsonIgnore] public float DetectSpeed { get => surveySpeed; set => surveySpeed = value; }
        [JsonIgnore] public int RetryCount { get => surveyRetryCount; set => surveyRetryCount = value; }
        [JsonIgnore] public MIXM Mode { get => (MIXM)surveyFailHandleType; set => surveyFailHandleType = (int)value; }
        [JsonIgnore] public float TubeZDeltaRatio { get => sectionalArea; set => sectionalArea = value; }
        [JsonIgnore] public float PostVol { get => beforeAirpAxisVal; set => beforeAirpAxisVal = value; }
        [JsonIgnore] public float LiquidVolume { get => tipVolume; set => tipVolume = value; }
        [JsonIgnore] public int TipIterationByX { get => mixAspiratePositionValue; set => mixAspiratePositionValue = value; }
        [JsonIgnore] public int TipIterationByY { get => mixDispensePositionValue; set => mixDispensePositionValue = value; }
        [JsonIgnore] public float PostOffsetVol { get => mixAspirateDistance; set => mixAspirateDistance = value; }
        [JsonIgnore] public float PostOffsetKvs { get => mixDispenseDistance; set => mixDispenseDistance = value; }
        [JsonIgnore] public float Radius { get => wellDiameter / 2; set => wellDiameter = value * 2; }
        [JsonIgnore] public bool IsArmIDsEmpty => armId == 0;

        // Values the X3 mix reads that have no first name, and the heights it writes back.
        public bool IsLoopPickuptip { get; set; }
        public DriverLibrary.Point3D[] TubePlaneOffsets { get; set; }
        public float[] TubesZ { get; set; }
        public float CorrectionOffsetZ { get; set; }
        public float POffsetFromAxesXorY { get; set; }
    }
}
