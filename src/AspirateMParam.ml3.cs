namespace DriverLib.Engine
{
    // Settings the MITAFEN machine (MachineMITAFEN) reads from this parameter.
    public partial class AspirateMParam
    {
        public float AspirateBeforeDelay { get; set; }
        public float BottomZ { get; set; }
        public float DetectedLiquidLevel { get; set; }
        public bool IsDetectLLI { get; set; }
        public bool IsLeadingAirGap { get; set; }
        public bool IsMixFollow { get; set; }
        public bool IsReleaseVolume { get; set; }
        public bool IsShake { get; set; }
        public bool IsTrailingAirGap { get; set; }
        public float LLIEndZ { get; set; }
        public float LLIFailSelect { get; set; }
        public int LLIRetryCount { get; set; }
        public float LLISpeed { get; set; }
        public float LLIStartZ { get; set; }
        public float LeadingAirGap { get; set; }
        public float LeadingAirGapDelay { get; set; }
        public float LiquidLevel { get; set; }
        public int MNum { get; set; }
        public int MixAspirateDirection { get; set; }
        public float MixAspirateOffset { get; set; }
        public float MixAspirateSpeed { get; set; }
        public int MixDispenseDirection { get; set; }
        public float MixDispenseOffset { get; set; }
        public float MixDispenseSpeed { get; set; }
        public float MixReferenceZ { get; set; }
        public float ReleaseVolume { get; set; }
        public float ShakeAmplitude { get; set; }
        public float ShakeDelay { get; set; }
        public float ShakeDirection { get; set; }
        public float ShakeDistance { get; set; }
        public float ShakeSpeed { get; set; }
        public float ShakeXRatio { get; set; }
        public float ShakeYRatio { get; set; }
        public float TipAcc { get; set; }
        public float TipDec { get; set; }
        public float TipSpeed { get; set; }
        public float TrailingAirGap { get; set; }
        public float TrailingAirGapDelay { get; set; }
        public float ZAspRatio { get; set; }
        public float ZFastSpeed { get; set; }
        public float ZSafe { get; set; }
        public float ZSpeed { get; set; }
        public float ZStart { get; set; }
    }
}
