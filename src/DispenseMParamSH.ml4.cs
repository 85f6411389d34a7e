namespace DriverLib.Engine
{
    // Settings the Elisa machine (MachineElisa) reads from this parameter.
    public partial class DispenseMParamSH
    {
        public float AirGapVolume { get; set; }
        public float[] AxesIndex { get; set; }
        public bool DispenseEnableSecondAir { get; set; }
        public float DispenseTipStandbyTimeoutMs { get; set; }
        public bool EnabledGoUpStep { get; set; }
        public float ExecuteState { get; set; }
        public bool IsAsFillUp { get; set; }
        public bool IsUseAirGap { get; set; }
        public bool IsUseDynamicDispense { get; set; }
        public bool IsUseLLD { get; set; }
        public bool IsUseMix { get; set; }
        public bool IsUseSourceTipAirGap { get; set; }
        public bool IsUseSourceTipMoveDown { get; set; }
        public bool IsUseTrailingAirGap { get; set; }
        public bool IsUsepLLD { get; set; }
        public int LLDMode { get; set; }
        public float LLDSensitivity { get; set; }
        public int LiquidFollowMode { get; set; }
        public float LiquidFollowRatio { get; set; }
        public int MixMaxVolume { get; set; }
        public float PostDispenseGoUpSetp { get; set; }
        public int PostDispenseGoUpStepHeight { get; set; }
        public float PostDispenseSetpHeight { get; set; }
        public float PostDispenseTimeOut { get; set; }
        public int ScanHeightFifoNum { get; set; }
        public float SecondAirVolume { get; set; }
        public float SourceBaseZ { get; set; }
        public float SourceBottomZ { get; set; }
        public float SourceDistanceWithOffset { get; set; }
        public int SourceGoUpStepHeight { get; set; }
        public float SourceHeight { get; set; }
        public float SourceHeightWithOffset { get; set; }
        public float[] SourceMaterialVolume { get; set; }
        public float[] SourceMaterialVolumeOffset { get; set; }
        public float SourceMixOffsetDistance { get; set; }
        public float SourceOffsetDistanceForSetSensitivity { get; set; }
        public float SourceOffsetDistanceForTouchTip { get; set; }
        public float SourceOffsetDistancePrecision { get; set; }
        public float[] SourceTipAirGap { get; set; }
        public float[] SourceTipMoveDown { get; set; }
        public float SourceTopZ { get; set; }
        public float SourceWellLeaveSpeed { get; set; }
        public float SourceWellLiquidLevelScanningSpeed { get; set; }
        public bool SourceXYZIsNull { get; set; }
        public float SpeedOfAspirateMaterial { get; set; }
        public float SpeedOfDispenseMaterial { get; set; }
        public float SpeedOfMixAspirate { get; set; }
        public float SpeedOfMixDispense { get; set; }
        public float SpeedOfPartialAspirateMaterial { get; set; }
        public bool TouchTip { get; set; }
        public float TouchTipPosition { get; set; }
        public float TouchTipSpeed { get; set; }
        public float TrailingAirGapVolume { get; set; }
        public int Type { get; set; }
        public float WaitTimeOnSOPALiqScan { get; set; }
        public int tipsNum { get; set; }
    }
}
