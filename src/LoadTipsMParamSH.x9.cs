// Names the X9 machine's LoadTip (MachineX9.7.cs) reads: the positions, channels, spacings and mode are
// the parameter's own fields; the rest are values only this job takes or writes.
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class LoadTipsMParamSH
    {
        /// <summary>Channels (1-based) that take tips.</summary>
        [JsonIgnore] public int[] ChannelIndex { get => channelId; set => channelId = value; }
        [JsonIgnore] public float[] TipSpacing { get => yChannelUnequalGapVal; set => yChannelUnequalGapVal = value; }
        /// <summary>Press depth of each channel (Z).</summary>
        [JsonIgnore] public float[] Volume { get => zAxisVal; set => zAxisVal = value; }
        /// <summary>X of the tip rack.</summary>
        [JsonIgnore] public float DeviceHousingLevel { get => xAxisVal; set => xAxisVal = value; }
        /// <summary>Y of the tip rack's first channel position.</summary>
        [JsonIgnore] public float TipsMaxZT0 { get => yAxisVal; set => yAxisVal = value; }
        /// <summary>Height the channels retract to after pressing; not above the smallest press depth.</summary>
        [JsonIgnore] public float TipDownStandardMM { get => basezAxisVal; set => basezAxisVal = value; }
        /// <summary>0/1: no pressing module; 2: press and retract; 3: approach, load and confirm.</summary>
        [JsonIgnore] public int MountTipModule { get => loadModel; set => loadModel = value; }
        public int TaskNum { get; set; }
        public float TaskWorkVolume { get; set; }
        /// <summary>Written by the job: mean and per-channel heights of the tip positions.</summary>
        public float TipsMaxLenHt { get; set; }
        public float[] TipsCurLenHt { get; set; }
    }
}
