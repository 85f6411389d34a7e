using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Names the NucleicAcid_1 / NucleicAcid_2 / mRNA machines read. An alias reads and writes
    // the property of the first name (one store per value); the others are values only these
    // machines take.
    public partial class UltrasonicMParam
    {
        [JsonIgnore] public string RackType { get => latticeName; set => latticeName = value; }
        public int BoardType { get; set; }
        public float Length { get; set; }
        public float[] MeasuringGroups { get; set; }
        public float[] MeasuringYs { get; set; }
        public string Name { get; set; }
        public float StartX { get; set; }
        public float StartY { get; set; }
        public float Width { get; set; }
    }
}
