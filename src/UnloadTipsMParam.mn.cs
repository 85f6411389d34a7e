using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Names the NucleicAcid_1 / NucleicAcid_2 / mRNA machines read. An alias reads and writes
    // the property of the first name (one store per value); the others are values only these
    // machines take.
    public partial class UnloadTipsMParam
    {
        [JsonIgnore] public int ArmID { get => armId; set => armId = value; }
        [JsonIgnore] public float X { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float Y { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float Z { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float A { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public bool HasPushTip { get => isPullTip; set => isPullTip = value; }

    }
}
