// Values the T400 machine (MachineT400) reads from this parameter.
namespace DriverLib.Engine
{
    public partial class ChoiceMParamSH
    {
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
}
