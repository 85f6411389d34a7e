using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Names the NucleicAcid_1 / NucleicAcid_2 / mRNA machines read. An alias reads and writes
    // the property of the first name (one store per value); the others are values only these
    // machines take.
    public partial class LoadTipsMParam
    {
        [JsonIgnore] public int ArmId { get => armId; set => armId = value; }
        [JsonIgnore] public float TipsZ { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float FirstTipsZ { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float TipsR { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float TipsD { get => yAxisVal; set => yAxisVal = value; }

    }
}
