using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Names the NucleicAcid_1 / NucleicAcid_2 / mRNA machines read. An alias reads and writes
    // the property of the first name (one store per value); the others are values only these
    // machines take.
    public partial class AspirateMParam
    {
        [JsonIgnore] public float XPos { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float YPos { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float ZPos { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float AspirateZPos { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float Volume { get => pAxisVal; set => pAxisVal = value; }
        [JsonIgnore] public float MixVolume { get => mixvolume; set => mixvolume = value; }
        [JsonIgnore] public int MixCount { get => mixCount; set => mixCount = value; }
        [JsonIgnore] public bool IsMix { get => isMix; set => isMix = value; }
        [JsonIgnore] public bool IsMultiPointMix { get => isMultiPointMix; set => isMultiPointMix = value; }
        [JsonIgnore] public int MixPointCount { get => multiPointMixCount; set => multiPointMixCount = value; }
        [JsonIgnore] public float AirGapBefore { get => beforeAirpAxisVal; set => beforeAirpAxisVal = value; }
        [JsonIgnore] public bool IsAirGapBefore { get => isBeforeAir; set => isBeforeAir = value; }
        [JsonIgnore] public int AirGapBeforeDelay { get => beforeAirDelay; set => beforeAirDelay = value; }
        [JsonIgnore] public float AirGapAfter { get => afterAirpAxisVal; set => afterAirpAxisVal = value; }
        [JsonIgnore] public bool IsAirGapAfter { get => isAfterAir; set => isAfterAir = value; }
        [JsonIgnore] public int AirGapAfterDelay { get => afterAirDelay; set => afterAirDelay = value; }
        [JsonIgnore] public float ExcessVolume { get => IncLiquidBeforepAxisVal; set => IncLiquidBeforepAxisVal = value; }
        [JsonIgnore] public bool IsExcessVolume { get => isIncLiquidBefore; set => isIncLiquidBefore = value; }
        [JsonIgnore] public float ConditioningVolume { get => IncLiquidAfterpAxisVal; set => IncLiquidAfterpAxisVal = value; }
        [JsonIgnore] public bool IsConditioningVolume { get => isIncLiquidAfter; set => isIncLiquidAfter = value; }
        [JsonIgnore] public int DelayTime { get => aspirateDelay; set => aspirateDelay = value; }
        [JsonIgnore] public int DelayTimeZ { get => afterAspirateDelay; set => afterAspirateDelay = value; }
        [JsonIgnore] public float HoleDiameter { get => wellDiameter; set => wellDiameter = value; }
        [JsonIgnore] public bool IsTouchWall { get => isKnockWall; set => isKnockWall = value; }
        [JsonIgnore] public int TouchWallDirection { get => knockDirection; set => knockDirection = value; }
        [JsonIgnore] public float TouchWallDistance { get => knockWellxOryAxisVal; set => knockWellxOryAxisVal = value; }
        [JsonIgnore] public float TouchWallSpeed { get => knockSpeed; set => knockSpeed = value; }
        [JsonIgnore] public int TouchWallDelay { get => knockWallDelay; set => knockWallDelay = value; }
        [JsonIgnore] public bool IsMeniscusDetect { get => isSurvey; set => isSurvey = value; }
        [JsonIgnore] public float MeniscusDetectSpeed { get => surveySpeed; set => surveySpeed = value; }
        [JsonIgnore] public float MoveSpeed { get => aspirateEnterSpeed; set => aspirateEnterSpeed = value; }
        [JsonIgnore] public float ZUpSpeed { get => aspirateOutSpeed; set => aspirateOutSpeed = value; }
        [JsonIgnore] public float TubeTopZPos { get => wellzAxisVal; set => wellzAxisVal = value; }
        [JsonIgnore] public float TubeBottomZPos { get => wellBottomzAxisVal; set => wellBottomzAxisVal = value; }
        [JsonIgnore] public float TipMaxVolume { get => tipVolume; set => tipVolume = value; }
        [JsonIgnore] public float MixAspirateHeight { get => mixAspirateDistance; set => mixAspirateDistance = value; }
        [JsonIgnore] public float MixDispenseHeight { get => mixDispenseDistance; set => mixDispenseDistance = value; }
        [JsonIgnore] public int MixAspirateZType { get => mixAspiratePositionValue; set => mixAspiratePositionValue = value; }
        [JsonIgnore] public int MixDispenseZType { get => mixDispensePositionValue; set => mixDispensePositionValue = value; }
        [JsonIgnore] public float[] MixAspirateHeights { get => multiPointMixAspirateDistance; set => multiPointMixAspirateDistance = value; }
        [JsonIgnore] public float[] MixDispenseHeights { get => multiPointMixDispenseDistance; set => multiPointMixDispenseDistance = value; }
        [JsonIgnore] public int[] MixAspirateZTypes { get => multiPointMixAspiratePositionValue; set => multiPointMixAspiratePositionValue = value; }
        [JsonIgnore] public int[] MixDispenseZTypes { get => multiPointMixDispensePositionValue; set => multiPointMixDispensePositionValue = value; }
        [JsonIgnore] public float[] MixAspirateXRatios { get => multiPointMixAspirateXAxisOffsetVal; set => multiPointMixAspirateXAxisOffsetVal = value; }
        [JsonIgnore] public float[] MixAspirateYRatios { get => multiPointMixAspirateYAxisOffsetVal; set => multiPointMixAspirateYAxisOffsetVal = value; }
        [JsonIgnore] public float[] MixDispenseXRatios { get => multiPointMixDispenseXAxisOffsetVal; set => multiPointMixDispenseXAxisOffsetVal = value; }
        [JsonIgnore] public float[] MixDispenseYRatios { get => multiPointMixDispenseYAxisOffsetVal; set => multiPointMixDispenseYAxisOffsetVal = value; }
        public float RetractHeight { get; set; }
        public int MeniscusDetectSensitivity { get; set; }
        public float MeniscusDetectDistance { get; set; }
        public float MeniscusDetectAccelerate { get; set; }
        public int MeniscusDetectDelay { get; set; }
        public int MeniscusDetectMode { get; set; }
        public float MixAspirateTipPos { get; set; }
        public float MixDispenseTipPos { get; set; }
        public float[] MixAspirateTipPositions { get; set; }
        public float[] MixDispenseTipPositions { get; set; }
        public float TipStartPos { get; set; }
        public float TipStartSpeed { get; set; }
        public float TipStartAccelerate { get; set; }
        public bool IsSuckIntercept { get; set; }
    }
}
