using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Names MachineSH (Choice_SH) reads. An alias reads and writes the existing member (one store
    // per value); the others are values only this machine takes.
    public partial class LoadTipsMParamSH
    {
        [JsonIgnore] public float XPos { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float YPos { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float[] Container { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public int[] TipPickUpColumn { get => channelId; set => channelId = value; }
        [JsonIgnore] public float ZTravel { get => basezAxisVal; set => basezAxisVal = value; }
        public float ZSafety { get; set; }
        public int TipPickUpRow { get; set; }
        public int TipCountPerColumn { get; set; }
        public float TipOffsetInColumn { get; set; }
    }
}
