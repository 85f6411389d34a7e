// Names the X5 machine's UnloadTip (Machine.Functions.UnloadTip.cs) reads: the channels, heights and spacings are
// the parameter's own fields; the rest are values only this job takes or writes.
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class UnloadTipsMParamSH
    {
        [JsonIgnore] public int ChannelCount { get => channelCount; set => channelCount = value; }
        /// <summary>Channels (1-based) whose tips are dropped.</summary>
        [JsonIgnore] public int[] tipChannels { get => channelId; set => channelId = value; }
        /// <summary>Drop height of each channel.</summary>
        [JsonIgnore] public float[] Zs { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float[] SeplistFixingArmCollect { get => yChannelUnequalGapVal; set => yChannelUnequalGapVal = value; }
        /// <summary>After the drop: X moved by ScrapeOffsetX while the channels rise by ScrapeLiftZ.</summary>
        public bool NeedScrape { get; set; }
        public float ScrapeOffsetX { get; set; }
        public float ScrapeLiftZ { get; set; }
        /// <summary>Written by the job: mean Y and per-channel positions of the drop points.</summary>
        public float AverageY { get; set; }
        public float[] TipYs { get; set; }
    }
}
