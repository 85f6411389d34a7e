// Names the X5 machine's Dispense (MachineX5.5.cs) reads: the point, channels and spacings are the parameter's own
// fields; the rest are values only this job takes or writes.
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class DispenseMParamSH
    {
        /// <summary>Channels (1-based) that dispense, and the point of the first.</summary>
        [JsonIgnore] public int[] GroupIndex { get => channelId; set => channelId = value; }
        [JsonIgnore] public float Current_X { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float Current_Y { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float[] TipSpacings { get => yChannelUnequalGapVal; set => yChannelUnequalGapVal = value; }
        /// <summary>1 once the channels were turned to the head's order.</summary>
        public int ChannelOrder { get; set; }
        public int StepIndex { get; set; }
        /// <summary>Arm the channels belong to (its id).</summary>
        public int DispenseTipRearm { get; set; }
        /// <summary>Well heights: top, bottom is BottomZ, the expected liquid surface, and the detection end.</summary>
        public float TopZ { get; set; }
        public float ExpectLiquidZ { get; set; }
        public float DetectEndZ { get; set; }
        public int DetectMode { get; set; }
        public float DetectSensitivity { get; set; }
        public float LiquidDetThreshold { get; set; }
        public bool UseDispenseThreshold { get; set; }
        /// <summary>What channels without liquid do (1..5).</summary>
        public int DetectFailAction { get; set; }
        /// <summary>Speeds: down, back off, break off; aspirate/out/insert ratios; liquid following ratio.</summary>
        public float DescendSpeed { get; set; }
        public float BackoffSpeed { get; set; }
        public float BreakOffSpeed { get; set; }
        public float AspirSpeedRatio { get; set; }
        public float OutSpeedRatio { get; set; }
        public float InsertSpeedRatio { get; set; }
        public float FollowRatio { get; set; }
        /// <summary>Air drawn before and after the liquid.</summary>
        public bool IsLeadingAir { get; set; }
        public float LeadingAirVolume { get; set; }
        public bool IsTrailingAir { get; set; }
        public float TrailingAirVolume { get; set; }
        /// <summary>Checks while dispensing: liquid and air, the volumes checked, retry and the pressure band.</summary>
        public bool DispenseCheckEnable { get; set; }
        public bool LiquidCheckEnable { get; set; }
        public bool AirCheckEnable { get; set; }
        public float[] DispenseDetVolumeArrary { get; set; }
        public float[] AirDetQuantityInDispense { get; set; }
        public bool AirDetReTry { get; set; }
        public bool IsDDrPUM { get; set; }
        public bool WaitPressureStable { get; set; }
        public float PressureStableRange { get; set; }
        public int PreDispenseDelay { get; set; }
        public int PostDispenseDelay { get; set; }
        /// <summary>Several dispense points across the well (percent of its radius).</summary>
        public bool IsMultiPointDispense { get; set; }
        public int DispensePointCount { get; set; }
        public float[] DispenseXRatios { get; set; } = new float[0];
        public float[] DispenseYRatios { get; set; } = new float[0];
        /// <summary>Touching the wall afterwards.</summary>
        public bool TipTouchEnable { get; set; }
        public int TipTouchMode { get; set; }
        public float TipTouchOffset { get; set; }
        public float TipTouchSpeed { get; set; }
        public int TipTouchDelay { get; set; }
        public float TipTouchXRatio { get; set; }
        public float TipTouchYRatio { get; set; }
        /// <summary>Mixing after the dispense, per step.</summary>
        public int MixStepCount { get; set; }
        public bool IsMixFollow { get; set; }
        public float MixMoveX { get; set; }
        public float MixMoveY { get; set; }
        public int[] MixAspiratePositionTypes { get; set; } = new int[0];
        public int[] MixDispensePositionTypes { get; set; } = new int[0];
        public float[] MixAspirateOffsets { get; set; } = new float[0];
        public float[] MixDispenseOffsets { get; set; } = new float[0];
        public float[] MixAspirateSpeeds { get; set; } = new float[0];
        public float[] MixDispenseSpeeds { get; set; } = new float[0];
        public float[] MixAspirateXRatios { get; set; } = new float[0];
        public float[] MixAspirateYRatios { get; set; } = new float[0];
        public float[] MixDispenseXRatios { get; set; } = new float[0];
        public float[] MixDispenseYRatios { get; set; } = new float[0];
        /// <summary>Written by the job: the mean X and each channel's Z of the dispense points.</summary>
        public float OutCoordinateX { get; set; }
        public float[] OutCoordinateZ { get; set; }
    }
}
