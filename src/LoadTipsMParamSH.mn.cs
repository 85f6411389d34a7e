using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Names the NucleicAcid_1 / NucleicAcid_2 / mRNA machines read. An alias reads and writes
    // the property of the first name (one store per value); the others are values only these
    // machines take.
    public partial class LoadTipsMParamSH
    {

        public float DirectAndSpacing { get; set; }
        public float ParamsRefresh { get; set; }
        public float SetCurrentPipsIntervalDistances { get; set; }
        public float SetTipSeparationDistances { get; set; }
        public float SetsTipZMoveTo { get; set; }
        public float StartX { get; set; }
        public float TarZ { get; set; }
        public int[] TipIndexs { get; set; }
        public float[] TipSeparationDistances { get; set; }
        public float[] TipZMoveTo { get; set; }
        public TipsComponent[] TipsComponents { get; set; }
    }
}
