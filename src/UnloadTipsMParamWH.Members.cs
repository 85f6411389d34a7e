using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Second names that MachineBase.UnloadTip(UnloadTipsMParamWH) reads; each one reads and
    // writes the property of the first name, so there is one store per value.
    public partial class UnloadTipsMParamWH
    {
        [JsonIgnore] public int ArmId { get => armId; set => armId = value; }
        [JsonIgnore] public int[] Positions { get => channelId; set => channelId = value; }
        [JsonIgnore] public float OffsetX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float OffsetY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float[] OffsetGripObjectThickness { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float SafeZ { get => basezAxisVal; set => basezAxisVal = value; }
    }
}
