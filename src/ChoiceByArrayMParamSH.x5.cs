// Names the X5 machine's MultiChoice (MachineX5.10.cs) reads: the points, channels, offsets and safe height are the
// parameter's own fields; the rest are values only this job takes.
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class ChoiceByArrayMParamSH
    {
        [JsonIgnore] public int ArmId { get => armId; set => armId = value; }
        /// <summary>One sample point (X, Y, Z) per entry of TipNames (channels, 1-based).</summary>
        [JsonIgnore] public float[] SampleBottlePosX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float[] SampleBottlePosY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float[] SampleBottlePosZ { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public int[] TipNames { get => channelId; set => channelId = value; }
        [JsonIgnore] public int TipCount { get => channelCount; set => channelCount = value; }
        [JsonIgnore] public float Z_SafePos { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float TipMaxLength { get => currentLengthOfTip; set => currentLengthOfTip = value; }
        [JsonIgnore] public float MixOffsetX { get => xAxisOffsetVal; set => xAxisOffsetVal = value; }
        [JsonIgnore] public float MixOffsetY { get => yAxisOffsetVal; set => yAxisOffsetVal = value; }
        public int CommandIndex { get; set; }
        /// <summary>True: the heights come from the culture dish measured under CultureDishName.</summary>
        public bool UseCultureDish { get; set; }
        public float[] DishSeparation { get; set; }
        /// <summary>Added to every sample height.</summary>
        public float TailUpDeltaZ { get; set; }
    }
}
