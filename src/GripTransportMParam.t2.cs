using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Names MachineT200.Place reads. An alias reads and writes the existing member (one store per
    // value); the others are values only this machine takes.
    public partial class GripTransportMParam
    {
        [JsonIgnore] public float Position_GrippingArm_X { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float Position_GrippingArm_Y { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float Position_GrippingArm_Z { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float Position_SafeZ { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float Speed_Acceleration { get => gripSpeed; set => gripSpeed = value; }
        public float Position_Receive { get; set; }
        public float Position_Send { get; set; }
        public float ChamberHeight { get; set; }
    }
}
