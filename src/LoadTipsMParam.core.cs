using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Second names that MachineBase.LoadTip(LoadTipsMParam) reads; each one reads and writes the
    // property of the first name, so there is one store per value.
    public partial class LoadTipsMParam
    {
        [JsonIgnore] public int Position_id_MTHT { get => armId; set => armId = value; }
        [JsonIgnore] public float Spinner_TargetPosition { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float Gripper_X_TargetPosition { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float Z1_Eject_TipsPostionDown { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float Z1_TipsPostionPickUp { get => basezAxisVal; set => basezAxisVal = value; }
    }
}
