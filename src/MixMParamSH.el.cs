using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Names MachineElisa.Mix reads. An alias reads and writes the first-commit member (one store per
    // value); the others are values only this machine takes.
    public partial class MixMParamSH
    {
        /// <summary>The selected channels (1-based) and the mixing height of each.</summary>
        [JsonIgnore] public int[] Columns { get => channelId; set => channelId = value; }
        [JsonIgnore] public float[] Rows { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float X_OffSet { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float Y_OffSet { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float SafeHeight { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public int MixingTimes { get => mixCount; set => mixCount = value; }
        public bool IsMicroplate { get; set; }
        public float InitialPosZ { get; set; }
        public float AspirateZ { get; set; }
        public float OtherZParam { get; set; }
        public float MaxMixVolume { get; set; }
        public int DispenseMode { get; set; }
        public int MixDispenseMode { get; set; }
        public float FirstSecondVolume { get; set; }
        public float MixFirstSecondVolume { get; set; }
        public bool EnablePartialPipetting { get; set; }
        public bool EnableSOPAliquot { get; set; }
        public float RetractDistance { get; set; }
        public float AbsorbPos { get; set; }
        public float AirLiquidConductivityLimit { get; set; }
        public float PipetteSpeed { get; set; }
        public int ErrorHandlingMode { get; set; }
        public int ErrorHandlingCount { get; set; }
        public float TraceFactor { get; set; }
        public int TrackMode { get; set; }
        public float TrackLimit { get; set; }
        /// <summary>Written by the mix: the mean Y of the channel points and the first point's R.</summary>
        public float AverageSpacing { get; set; }
        public float RMinimumY { get; set; }
    }
}
