using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Names MachineSH (Choice_SH) reads in Pick and Place. An alias reads and writes the existing
    // member (one store per value); the others are values only this machine takes.
    public partial class GripTransportMParam
    {
        [JsonIgnore] public float BiaxialXGrip { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float PlatformY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float BiaxialYGrip { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float BiaxialYInterrupt { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float XTransportPos { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float YGripLPos { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float DownZ { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float UpZ { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float ObjectWidth { get => objectWidth; set => objectWidth = value; }
        [JsonIgnore] public float GripL { get => gripperpowerVal; set => gripperpowerVal = value; }
        [JsonIgnore] public float MoveSpeed { get => gripSpeed; set => gripSpeed = value; }
        public float DownL { get; set; }
        public float GripGap { get; set; }
        public float GripZError { get; set; }
        public float ObjectHeight { get; set; }
        public float XFrontStandbyPos { get; set; }
    }
}
