using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Second names that MachineX3.Pick/Place(GripTransportMParam) read; each one reads and writes
    // the property of the first name, so there is one store per value.
    public partial class GripTransportMParam
    {
        [JsonIgnore] public float Xpos { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float Ypos { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float HeightPos { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float GripperHeight { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float LowestPos { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float Speed { get => gripSpeed; set => gripSpeed = value; }
        [JsonIgnore] public float GripMode { get => gripModel; set => gripModel = value; }
        [JsonIgnore] public float LinearTransportMode { get => gripModel; set => gripModel = value; }
        [JsonIgnore] public float ClipSpace { get => spreadVal; set => spreadVal = value; }
        [JsonIgnore] public float TongsBackLash { get => squeezeVal; set => squeezeVal = value; }
        [JsonIgnore] public float SafeHeight { get => aviod_offset_z; set => aviod_offset_z = value; }
        [JsonIgnore] public float PickMaterialSize { get => objectWidth; set => objectWidth = value; }

        // Values the X3 transport reads that have no first name.
        public float TongsPos { get; set; }
        public float StartPos { get; set; }
        public float EndPos { get; set; }
        public float HHeight { get; set; }
        public float VHeight { get; set; }

        public string LogInfor() => JsonConvert.SerializeObject(this);
    }
}
