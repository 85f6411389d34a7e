using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Second names that MachineBase.UnloadTip(UnloadTipsMParamSH) reads; each one reads and
    // writes the property of the first name, so there is one store per value.
    public partial class UnloadTipsMParamSH
    {
        [JsonIgnore] public int ArmNo { get => armId; set => armId = value; }
        [JsonIgnore] public int[] TipIds { get => channelId; set => channelId = value; }
        [JsonIgnore] public float PipetteX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float PipetteY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float[] TipFixDepth { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float DestinationPosition { get => basezAxisVal; set => basezAxisVal = value; }

        // Depth of the tip sensor check; it has no first name.
        public float TipSensorDepth { get; set; }
    }
}
