using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Names the NucleicAcid_1 / NucleicAcid_2 / mRNA machines read. An alias reads and writes
    // the property of the first name (one store per value); the others are values only these
    // machines take.
    public partial class ChoiceByArrayMParamSH
    {

        public int Amount { get; set; }
        public float[] ArrayX { get; set; }
        public float[] ArrayY { get; set; }
        public float[] ArrayZ { get; set; }
        public string CultureDishId { get; set; }
        public int DelayTime { get; set; }
        public float DropOffsetZ { get; set; }
        public float InsertDepth { get; set; }
        public float MoveOffsetX { get; set; }
        public float MoveOffsetZ { get; set; }
        public float OffsetZ { get; set; }
        public float[] SeparationDistance { get; set; }
        public int TaskType { get; set; }
        public int TipDipSurfaceType { get; set; }
        public int[] TipIds { get; set; }
        public bool UseDistanceMeasure { get; set; }
    }
}
