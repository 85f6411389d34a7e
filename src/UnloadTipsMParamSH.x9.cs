// Names the X9 machine's UnloadTip (MachineX9.13.cs) reads: the positions are the parameter's own
// fields; the rest are values only this job takes or writes.
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class UnloadTipsMParamSH
    {
        [JsonIgnore] public float XPos { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float YPos { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float[] ZPos { get => zAxisVal; set => zAxisVal = value; }
        /// <summary>Channels (1-based) whose tips are dropped.</summary>
        [JsonIgnore] public int[] TipsPosInDisk { get => channelId; set => channelId = value; }
        [JsonIgnore] public float[] SeparationDistance { get => yChannelUnequalGapVal; set => yChannelUnequalGapVal = value; }
        /// <summary>Height the channels are raised to before and after the drop; not above the lowest ZPos.</summary>
        public float SafeZPos { get; set; }
        /// <summary>Second press: X shifted by PosIterOffset when IsPosIterPerform is set.</summary>
        public bool IsPosIterPerform { get; set; }
        public float PosIterOffset { get; set; }
        /// <summary>Written by the job: mean and per-channel positions of the drop points.</summary>
        public float TipsAverageZ { get; set; }
        public float[] TipsYPos { get; set; }
    }
}
