using System.Collections.Generic;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Names the NucleicAcid_1 / NucleicAcid_2 / mRNA machines read. An alias reads and writes
    // the property of the first name (one store per value); the others are values only these
    // machines take.
    public partial class MixMParamSH
    {
        [JsonIgnore] public int ArmId { get => armId; set => armId = value; }
        public float AirVolume { get; set; }
        public float[] AspirateDepths { get; set; }
        public int[] AspirateHeightModes { get; set; }
        public float[] AspirateSpeeds { get; set; }
        public float[] AspirateXOffsets { get; set; }
        public float[] AspirateYOffsets { get; set; }
        public int ChannelCount { get; set; }
        public int[] Channels { get; set; }
        public float[] DispenseDepths { get; set; }
        public int[] DispenseHeightModes { get; set; }
        public float[] DispenseSpeeds { get; set; }
        public float[] DispenseXOffsets { get; set; }
        public float[] DispenseYOffsets { get; set; }
        public float FollowDistance { get; set; }
        public int FollowMode { get; set; }
        public float FollowRatio { get; set; }
        public int IsComplateMove { get; set; }
        public bool IsFollow { get; set; }
        public bool IsLiquidDetect { get; set; }
        public bool IsPlungerReset { get; set; }
        public float LiqDetEndZ { get; set; }
        public int LiqDetFailMode { get; set; }
        public float LiqDetMoveSpeed { get; set; }
        public int LiqDetRetryTimes { get; set; }
        public float LiqDetSensitivity { get; set; }
        public float LiqDetStartZ { get; set; }
        public float LiqDetThreshold { get; set; }
        public float[] LiquidLevels { get; set; }
        public int MixTimes { get; set; }
        public float MixVolume { get; set; }
        public float[] Spacings { get; set; }
        public int StepCount { get; set; }
        public float TipVolume { get; set; }
        public float TipX { get; set; }
        public float TravelHeight { get; set; }
        public float WellDiameter { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public float ZAverage { get; set; }
        public float[] ZBottoms { get; set; }
        public float ZLimit { get; set; }
        public float ZTop { get; set; }
        public float[] ArmAspirateAmplitudes { get; set; }
        public float[] ArmDispenseAmplitudes { get; set; }
        public float[] AspirateZDistances { get; set; }
        public int[] AspirateZModes { get; set; }
        public List<int> ChannelList { get; set; }
        public float DetectEndZ { get; set; }
        public int DetectMode { get; set; }
        public float DetectSensitivity { get; set; }
        public float DetectStartZ { get; set; }
        public float[] DispenseZDistances { get; set; }
        public int[] DispenseZModes { get; set; }
        public float ErrorHandling { get; set; }
        public bool IsTracking { get; set; }
        public bool LiquidDetect { get; set; }
        public float MixZ { get; set; }
        public float PositionX { get; set; }
        public float PositionY { get; set; }
        public bool ReDetect { get; set; }
        public int RunCount { get; set; }
        public float SafeZ { get; set; }
        public float ShakeRange { get; set; }
        public float[] TipAspirateAmplitudes { get; set; }
        public float TipCapacity { get; set; }
        public float[] TipDispenseAmplitudes { get; set; }
        public List<float> TipOffsetList { get; set; }
        public float[] TipOffsets { get; set; }
        public float[] ZPositions { get; set; }
    }
}
