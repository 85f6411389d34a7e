using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Second name that MachineBase.Transfer reads: the transport kind (1 swing, 2 up/down) is the grip model.
    public partial class GripTransportMParam
    {
        [JsonIgnore] public int Type { get => (int)gripModel; set => gripModel = value; }
    }
}
