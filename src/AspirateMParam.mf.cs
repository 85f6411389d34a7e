using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Names the MITAFEN Aspirate reads. A second name reads and writes the property of the first
    // name (one store per value); the last few are values only this machine takes.
    public partial class AspirateMParam
    {
        [JsonIgnore] public int MNum { get => armId; set => armId = value; }
        [JsonIgnore] public float ZSafe { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float ZStart { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float LiquidLevel { get => wellzAxisVal; set => wellzAxisVal = value; }
        [JsonIgnore] public float BottomZ { get => wellBottomzAxisVal; set => wellBottomzAxisVal = value; }
        [JsonIgnore] public bool IsLeadingAirGap { get => isBeforeAir; set => isBeforeAir = value; }
        [JsonIgnore] public float LeadingAirGap { get => beforeAirpAxisVal; set => beforeAirpAxisVal = value; }
        [JsonIgnore] public int LeadingAirGapDelay { get => beforeAirDelay; set => beforeAirDelay = value; }
        [JsonIgnore] public bool IsTrailingAirGap { get => isAfterAir; set => isAfterAir = value; }
        [JsonIgnore] public float TrailingAirGap { get => afterAirpAxisVal; set => afterAirpAxisVal = value; }
        [JsonIgnore] public int TrailingAirGapDelay { get => afterAirDelay; set => afterAirDelay = value; }
        [JsonIgnore] public bool IsReleaseVolume { get => isIncLiquidAfter; set => isIncLiquidAfter = value; }
        [JsonIgnore] public float ReleaseVolume { get => IncLiquidAfterpAxisVal; set => IncLiquidAfterpAxisVal = value; }
        [JsonIgnore] public float TipSpeed { get => aspirateSpeed; set => aspirateSpeed = value; }
        [JsonIgnore] public float TipAcc { get => aspirateAcceleration; set => aspirateAcceleration = value; }
        [JsonIgnore] public float TipDec { get => aspirateDeceleration; set => aspirateDeceleration = value; }
        [JsonIgnore] public float ZSpeed { get => aspirateEnterSpeed; set => aspirateEnterSpeed = value; }
        [JsonIgnore] public float ZFastSpeed { get => aspirateOutSpeed; set => aspirateOutSpeed = value; }
        [JsonIgnore] public int AspirateBeforeDelay { get => beforeAspirateDelay; set => beforeAspirateDelay = value; }
        [JsonIgnore] public bool IsDetectLLI { get => isSurvey; set => isSurvey = value; }
        [JsonIgnore] public float LLIStartZ { get => surveyInitzVal; set => surveyInitzVal = value; }
        [JsonIgnore] public float LLIEndZ { get => surveyMaxzVal; set => surveyMaxzVal = value; }
        [JsonIgnore] public float LLISpeed { get => surveySpeed; set => surveySpeed = value; }
        [JsonIgnore] public int LLIRetryCount { get => surveyRetryCount; set => surveyRetryCount = value; }
        [JsonIgnore] public int LLIFailSelect { get => surveyFailHandleType; set => surveyFailHandleType = value; }
        [JsonIgnore] public float ZAspRatio { get => sectionalArea; set => sectionalArea = value; }
        [JsonIgnore] public bool IsMixFollow { get => isMixFollowup; set => isMixFollowup = value; }
        [JsonIgnore] public float MixReferenceZ { get => mixzAxisVal; set => mixzAxisVal = value; }
        [JsonIgnore] public float MixAspirateSpeed { get => mixAspirateSpeed; set => mixAspirateSpeed = value; }
        [JsonIgnore] public float MixDispenseSpeed { get => mixDispenseSpeed; set => mixDispenseSpeed = value; }
        [JsonIgnore] public float MixAspirateOffset { get => mixAspirateDistance; set => mixAspirateDistance = value; }
        [JsonIgnore] public float MixDispenseOffset { get => mixDispenseDistance; set => mixDispenseDistance = value; }
        [JsonIgnore] public int MixAspirateDirection { get => mixAspiratePositionValue; set => mixAspiratePositionValue = value; }
        [JsonIgnore] public int MixDispenseDirection { get => mixDispensePositionValue; set => mixDispensePositionValue = value; }
        [JsonIgnore] public bool IsShake { get => isKnockWall; set => isKnockWall = value; }
        [JsonIgnore] public int ShakeDirection { get => knockDirection; set => knockDirection = value; }
        [JsonIgnore] public float ShakeSpeed { get => knockSpeed; set => knockSpeed = value; }
        [JsonIgnore] public int ShakeDelay { get => knockWallDelay; set => knockWallDelay = value; }
        [JsonIgnore] public float ShakeDistance { get => knockWellxOryAxisVal; set => knockWellxOryAxisVal = value; }
        public float ShakeAmplitude { get; set; }
        public float ShakeXRatio { get; set; }
        public float ShakeYRatio { get; set; }
        /// <summary>The liquid level the interface search found (written by Aspirate).</summary>
        public float DetectedLiquidLevel { get; set; }
    }
}
