using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Members the base Choice(ChoiceMParamSH) (MachineBase.32.cs) reads.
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
    }
}
