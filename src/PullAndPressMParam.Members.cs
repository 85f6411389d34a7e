using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Names the NucleicAcid_1 / NucleicAcid_2 / mRNA machines read. An alias reads and writes
    // the property of the first name (one store per value); the others are values only these
    // machines take.
    public partial class PullAndPressMParam
    {
        [JsonIgnore] public int ArmId { get => armId; set => armId = value; }
        [JsonIgnore] public float SafePosition_X { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float SafePosition_Y { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float PullPosition { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float PullPosition_Safe { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float Press_extrusionHeight { get => press_offset_z; set => press_offset_z = value; }
        [JsonIgnore] public float RackDeltaPos_X { get => pull_offset_x; set => pull_offset_x = value; }
        [JsonIgnore] public float RackDeltaPos_Y { get => pull_offset_y; set => pull_offset_y = value; }
        public string RackName { get; set; }
    }
}
