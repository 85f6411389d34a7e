using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Names the NucleicAcid_1 / NucleicAcid_2 / mRNA machines read. An alias reads and writes
    // the property of the first name (one store per value); the others are values only these
    // machines take.
    public partial class PullAndPressMParamSH
    {
        [JsonIgnore] public int TaskDeviceSH { get => armId; set => armId = value; }
        [JsonIgnore] public int[] Preparation1ListSH { get => channelId; set => channelId = value; }
        [JsonIgnore] public float[] Preparation4ListSH { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float Preparation2ListSH { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float PullLength { get => pull_offset_x; set => pull_offset_x = value; }
        [JsonIgnore] public float PullToTendSpace { get => press_offset_z; set => press_offset_z = value; }
        [JsonIgnore] public float TipsDeviceLocationZbySH { get => basezAxisVal; set => basezAxisVal = value; }
        public float[] Preparation3ListSH { get; set; }
    }
}
