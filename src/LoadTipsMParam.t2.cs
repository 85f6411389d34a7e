using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // LoadTipHead (MachineT200.11) takes a LoadTipsMParam as its MParam. Second names that
    // MachineT200.LoadTip reads: each reads and writes the property of the first name.
    public partial class LoadTipsMParam : MParam
    {
        [JsonIgnore] public float x { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float y { get => yAxisVal; set => yAxisVal = value; }
        // The pick height and the safe height above it.
        [JsonIgnore] public float NzzOffset { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float DownOffset { get => basezAxisVal; set => basezAxisVal = value; }
    }
}
