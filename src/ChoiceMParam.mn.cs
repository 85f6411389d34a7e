using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Names the NucleicAcid_1 / NucleicAcid_2 / mRNA machines read. An alias reads and writes
    // the property of the first name (one store per value); the others are values only these
    // machines take.
    public partial class ChoiceMParam
    {
        [JsonIgnore] public float x { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float y { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float pipetteInsertDepth { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public string templateName { get => latticeName; set => latticeName = value; }
        public float holeDepth { get; set; }
        public int sampleRow { get; set; }
        public float suckInDepth { get; set; }
        public float suckInLen { get; set; }
        public float tipHeight { get; set; }
        public bool useCultureDistance { get; set; }
        public float YasukiehowiReserve { get; set; }
    }
}
