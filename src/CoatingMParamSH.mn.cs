using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Names the NucleicAcid_1 / NucleicAcid_2 / mRNA machines read. An alias reads and writes
    // the property of the first name (one store per value); the others are values only these
    // machines take.
    public partial class CoatingMParamSH
    {

        public float[] AbsAxisZ { get; set; }
        public int ArmIndex { get; set; }
        public int[] ClampCommandInit { get; set; }
        public string CultureName { get; set; }
        public string CulturePosition { get; set; }
        public int INumber { get; set; }
        public float InitX { get; set; }
        public float InitY { get; set; }
        public float InitYDistance { get; set; }
        public float InitZ { get; set; }
        public float InsertZSpeed { get; set; }
        public bool IsAutoHeight { get; set; }
        public float MaxYDistance { get; set; }
        public float MixHeight { get; set; }
        public float SepSepDistance { get; set; }
        public float[] SeparationDistance { get; set; }
        public float TipSpacing { get; set; }
        public int TriggerModeWord { get; set; }
        public float ZHeight { get; set; }
    }
}
