// Not in the build yet: the NucleicAcid_2 model (issue 20) that reads these names does not compile so far.
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Names the NucleicAcid_1 / NucleicAcid_2 / mRNA machines read. An alias reads and writes
    // the property of the first name (one store per value); the others are values only these
    // machines take.
    public partial class DispenseMParamSH
    {
        [JsonIgnore] public int ArmId { get => armId; set => armId = value; }
        public float Acc { get; set; }
        public float AirPressureLimit { get; set; }
        public float BlowOutVolume { get; set; }
        public float[] BubbleCheckLevels { get; set; }
        public int ChannelCount { get; set; }
        public int[] Channels { get; set; }
        public float[] ClotCheckLevels { get; set; }
        public int CommandIndex { get; set; }
        public float CrossSectionArea { get; set; }
        public int DelayAfterDispense { get; set; }
        public int DelayBeforeDispense { get; set; }
        public int DetectFailedOption { get; set; }
        public float DetectMaxZ { get; set; }
        public int DetectRetryTimes { get; set; }
        public float DetectStartZ { get; set; }
        public float DetectThreshold { get; set; }
        public float[] DispenseZ { get; set; }
        public bool IsBlowOut { get; set; }
        public bool IsBubbleCheck { get; set; }
        public bool IsCheckAirPressure { get; set; }
        public bool IsClotCheck { get; set; }
        public bool IsDispenseCheck { get; set; }
        public bool IsEmptyTip { get; set; }
        public bool IsLeadingAirGap { get; set; }
        public bool IsLiquidDetect { get; set; }
        public bool IsMix { get; set; }
        public bool IsMixTracking { get; set; }
        public bool IsMultiPoint { get; set; }
        public bool IsTouchTip { get; set; }
        public bool IsTrailingAirGap { get; set; }
        public float LeadingAirGap { get; set; }
        public float LiquidDetectParam { get; set; }
        public float LiquidFollowLimit { get; set; }
        public float LiquidFollowSpeed { get; set; }
        public float[] MixAspOffsets { get; set; }
        public int[] MixAspPosModes { get; set; }
        public int MixAspRefMode { get; set; }
        public float[] MixAspXPercents { get; set; }
        public float[] MixAspYPercents { get; set; }
        public int MixCycleCount { get; set; }
        public float[] MixDispOffsets { get; set; }
        public int[] MixDispPosModes { get; set; }
        public int MixDispRefMode { get; set; }
        public float[] MixDispXPercents { get; set; }
        public float[] MixDispYPercents { get; set; }
        public float[] MixMaxVelocity { get; set; }
        public float[] MixStartVelocity { get; set; }
        public int MixTimes { get; set; }
        public float MixVolume { get; set; }
        public int MultiPointCount { get; set; }
        public float[] MultiPointXPercents { get; set; }
        public int[] MultiPointYPercents { get; set; }
        public float RunState { get; set; }
        public float SafeZ { get; set; }
        public float[] TipSpacing { get; set; }
        public int TouchDelay { get; set; }
        public float TouchDistance { get; set; }
        public int TouchMode { get; set; }
        public float TouchSpeed { get; set; }
        public float TouchXPercent { get; set; }
        public float TouchYPercent { get; set; }
        public float TrailingAirGap { get; set; }
        public float VelocityStart { get; set; }
        public float VelocityStop { get; set; }
        public float[] Volumes { get; set; }
        public float WellBottomZ { get; set; }
        public float WellDiameter { get; set; }
        public float WellMaxZ { get; set; }
        public float WellTopZ { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public float ZDownSpeed { get; set; }
        public float ZUpSpeed { get; set; }
    }
}
