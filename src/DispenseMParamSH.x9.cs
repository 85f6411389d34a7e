// Values the X9 machine's Dispense (MachineX9.5.cs) reads from this parameter.
namespace DriverLib.Engine
{
    public partial class DispenseMParamSH
    {
        public bool AddLeadingAirGap { get; set; }
        public bool AddTrailingAirGap { get; set; }
        public float AverageTipZ { get; set; }
        public float[] ClotThresholds { get; set; }
        public float ContainerBottomZ { get; set; }
        public float ContainerDiameter { get; set; }
        public float ContainerTopZ { get; set; }
        public bool DispenseAll { get; set; }
        public float DispenseBreakOffSpeed { get; set; }
        public float DispenseFlowRate { get; set; }
        public float[] DispenseHeights { get; set; }
        public float DispenseStopSpeed { get; set; }
        public float[] EmptyThresholds { get; set; }
        public bool EnableClotDetect { get; set; }
        public bool EnableDispenseCheck { get; set; }
        public bool EnableEmptyDetect { get; set; }
        public bool EnableLiquidDetect { get; set; }
        public bool EnableLiquidFollow { get; set; }
        public bool EnableMix { get; set; }
        public bool EnableMultiPoint { get; set; }
        public bool EnableTouchTip { get; set; }
        public float FollowXOffset { get; set; }
        public float FollowYOffset { get; set; }
        public float LiquidDetectLimitZ { get; set; }
        public int LiquidDetectMode { get; set; }
        public int LiquidDetectRetryTimes { get; set; }
        public float LiquidDetectSensitivity { get; set; }
        public float LiquidDetectStartZ { get; set; }
        public int LiquidFailMode { get; set; }
        public float LiquidFollowDistance { get; set; }
        public float MaxDepthZ { get; set; }
        public int[] MixAspiratePositionModes { get; set; }
        public float[] MixAspirateXPercents { get; set; }
        public float[] MixAspirateYPercents { get; set; }
        public int[] MixDispensePositionModes { get; set; }
        public float[] MixDispenseXPercents { get; set; }
        public float[] MixDispenseYPercents { get; set; }
        public bool MixFollowLiquid { get; set; }
        public float PressureRecoverValue { get; set; }
        public float SafeReferenceZ { get; set; }
        public int TaskId { get; set; }
        public int TipOrder { get; set; }
        public float[] TipZs { get; set; }
        public int[] Tips { get; set; }
        public int TouchTipDelay { get; set; }
        public float TouchTipDistance { get; set; }
        public int TouchTipMode { get; set; }
        public float VolumePerMillimeter { get; set; }
        public bool WaitPressureRecover { get; set; }
        public float ZMoveSpeed { get; set; }
        public float ZRetractSpeed { get; set; }
    }
}
