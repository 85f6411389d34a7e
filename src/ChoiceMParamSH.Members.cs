// Values the T400 machine (MachineT400) reads from this parameter.
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class ChoiceMParamSH
    {
        [JsonIgnore] public int ArmId { get => armId; set => armId = value; }
        public float XAxis { get; set; }
        public float YAxis { get; set; }
        public float[] ZAxis { get; set; }
        public int[] TipIndexs { get; set; }
        public float StepLength { get; set; }
        public float TipBaseHeight { get; set; }
        public float CleanPlatePort { get; set; }
        public bool IgnorePickCheck { get; set; }
        public string CultureDish { get; set; }
        public float Z_Compensate { get; set; }
        public float InX { get; set; }
        public float InY { get; set; }
        public int WaitTime { get; set; }
    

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
    
    

        public float AverageY { get; set; }
        public int Col { get; set; }
        public float DeepCorrect { get; set; }
        public float Distance { get; set; }
        public float FirstY { get; set; }
        public string HXCultureDishTypeName { get; set; }
        public bool IsDish { get; set; }
        public float OffsetX { get; set; }
        public float OffsetY { get; set; }
        public int PressDelay { get; set; }
        public int Row { get; set; }
        public float StartZ { get; set; }
        public float[] TipDistances { get; set; }
        public float[] TipZs { get; set; }
        public int[] Tips { get; set; }
    
    }

    // Members the base Choice(ChoiceMParamSH) (MachineBase.32.cs) reads.

    // Names the NucleicAcid_1 / NucleicAcid_2 / mRNA machines read. An alias reads and writes
    // the property of the first name (one store per value); the others are values only these
    // machines take.
}
