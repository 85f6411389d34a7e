using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Names MachineElisa.Dispense reads (a source-well pipetting step: move, optional LLD, dispense,
    // mix, step-up and touch tip). An alias reads and writes the first-commit member (one store per
    // value); the others are values only this machine takes.
    public partial class DispenseMParamSH
    {
        /// <summary>The arm (its id in ArmIds) and the selected channels (1-based).</summary>
        [JsonIgnore] public int Type { get => armId; set => armId = value; }
        [JsonIgnore] public int[] AxesIndex { get => channelId; set => channelId = value; }
        /// <summary>Working Z of each channel (written back with the per-tip and detected levels).</summary>
        [JsonIgnore] public float[] SourceMaterialVolumeOffset { get => zAxisVal; set => zAxisVal = value; }
        public float[] SourceMaterialVolume { get; set; }
        public bool SourceXYZIsNull { get; set; }
        public int ExecuteState { get; set; }
        public int tipsNum { get; set; }
        public bool IsAsFillUp { get; set; }
        public bool IsUseAirGap { get; set; }
        public float AirGapVolume { get; set; }
        public bool IsUseTrailingAirGap { get; set; }
        public float TrailingAirGapVolume { get; set; }
        public bool DispenseEnableSecondAir { get; set; }
        public float SecondAirVolume { get; set; }
        /// <summary>Travel height, and the well's top, bottom and base Z.</summary>
        public float SourceHeight { get; set; }
        public float SourceTopZ { get; set; }
        public float SourceBottomZ { get; set; }
        public float SourceBaseZ { get; set; }
        public bool IsUseLLD { get; set; }
        public bool IsUsepLLD { get; set; }
        public int LLDMode { get; set; }
        public float LLDSensitivity { get; set; }
        public int ScanHeightFifoNum { get; set; }
        public float SourceOffsetDistancePrecision { get; set; }
        public float SourceOffsetDistanceForSetSensitivity { get; set; }
        public float SourceWellLiquidLevelScanningSpeed { get; set; }
        public float SourceWellLeaveSpeed { get; set; }
        public int LiquidFollowMode { get; set; }
        public float LiquidFollowRatio { get; set; }
        public bool IsUseMix { get; set; }
        public float MixMaxVolume { get; set; }
        public float SourceMixOffsetDistance { get; set; }
        public bool EnabledGoUpStep { get; set; }
        /// <summary>Height modes (1: from the top, 2: from the bottom, other: the liquid level) and their offsets.</summary>
        public int SourceGoUpStepHeight { get; set; }
        public int PostDispenseGoUpStepHeight { get; set; }
        public float PostDispenseGoUpSetp { get; set; }
        public float PostDispenseSetpHeight { get; set; }
        public float SourceDistanceWithOffset { get; set; }
        public float SourceHeightWithOffset { get; set; }
        public float SpeedOfAspirateMaterial { get; set; }
        public float SpeedOfDispenseMaterial { get; set; }
        public float SpeedOfPartialAspirateMaterial { get; set; }
        public float SpeedOfMixAspirate { get; set; }
        public float SpeedOfMixDispense { get; set; }
        public bool IsUseDynamicDispense { get; set; }
        public bool IsUseSourceTipAirGap { get; set; }
        public float[] SourceTipAirGap { get; set; }
        public bool IsUseSourceTipMoveDown { get; set; }
        public float[] SourceTipMoveDown { get; set; }
        public bool TouchTip { get; set; }
        public int TouchTipPosition { get; set; }
        public float TouchTipSpeed { get; set; }
        public float SourceOffsetDistanceForTouchTip { get; set; }
        /// <summary>Waits (ms) after the velocity set, after the dispense and between step-up moves.</summary>
        public int WaitTimeOnSOPALiqScan { get; set; }
        public int DispenseTipStandbyTimeoutMs { get; set; }
        public int PostDispenseTimeOut { get; set; }
    }
}
