using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Names MachineSH (Choice_SH) reads. An alias reads and writes the existing member (one store
    // per value); the others are values only this machine takes.
    public partial class UnloadTipsMParamSH
    {
        [JsonIgnore] public int Trayid { get => armId; set => armId = value; }
        [JsonIgnore] public int[] holderMask { get => channelId; set => channelId = value; }
        [JsonIgnore] public float StartX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float StartY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float[] Altidueinfo { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float Altitude { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float stepz { get => yChannelGapVal; set => yChannelGapVal = value; }
        public double[] holderposz { get; set; }
        public float offsetAVG { get; set; }
        public float[] offsetz { get; set; }
        public float offsetzmax { get; set; }
    }
}
