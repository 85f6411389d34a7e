using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Names the NucleicAcid_1 / NucleicAcid_2 / mRNA machines read. An alias reads and writes
    // the property of the first name (one store per value); the others are values only these
    // machines take.
    public partial class ChoiceMParamSH
    {

        public float AdditionalHeight { get; set; }
        public float AdditionalLength { get; set; }
        public float CheckTo { get; set; }
        public string CultureDishName { get; set; }
        public float[] HandlDist { get; set; }
        public float HandlZ { get; set; }
        public int NSeat { get; set; }
        public string Name { get; set; }
        public int[] Num { get; set; }
        public bool OneStepMode { get; set; }
        public float TrayAX { get; set; }
        public float TrayAY { get; set; }
        public float[] TrayAZ { get; set; }
        public string UodCameraPoint { get; set; }
    }
}
