// Names the X5 machine's LoadTip (MachineX5.8.cs) reads: the positions, channels, spacings, safe height and mode are
// the parameter's own fields; PrewetHeight is a value only this job takes.
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class LoadTipsMParamSH
    {
        [JsonIgnore] public int[] Channels { get => channelId; set => channelId = value; }
        [JsonIgnore] public float[] Separations { get => yChannelUnequalGapVal; set => yChannelUnequalGapVal = value; }
        [JsonIgnore] public float[] TargetZs { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float TargetX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float TargetY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float SafeZ { get => basezAxisVal; set => basezAxisVal = value; }
        /// <summary>PrewetTipMode as a number.</summary>
        [JsonIgnore] public int PrewetMode { get => loadModel; set => loadModel = value; }
        /// <summary>Pen mode: the height the pen seats the tips at; 0 is refused.</summary>
        public float PrewetHeight { get; set; }
    }
}
