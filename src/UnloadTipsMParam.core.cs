using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Second names that MachineBase.UnloadTip(UnloadTipsMParam) reads; each one reads and writes
    // the property of the first name, so there is one store per value.
    public partial class UnloadTipsMParam
    {
        [JsonIgnore] public int ArmId { get => armId; set => armId = value; }
        [JsonIgnore] public float XPos { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float YPos { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float ZPos { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float SafeZPos { get => basezAxisVal; set => basezAxisVal = value; }
    }
}
