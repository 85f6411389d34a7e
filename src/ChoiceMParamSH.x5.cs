// Values the X5 machine's Choice (MachineX5.2.cs) reads and writes in this parameter.
namespace DriverLib.Engine
{
    public partial class ChoiceMParamSH
    {
        /// <summary>Number of channels chosen; 0 is refused.</summary>
        public int score { get; set; }
        /// <summary>Chosen channels, 1-based.</summary>
        public int[] tipsPosarr { get; set; } = new int[0];
        /// <summary>Spacing between neighbouring channels; a negative one is refused.</summary>
        public float[] TipsSeparation { get; set; } = new float[0];
        /// <summary>Point of the first channel, and the lowering height of each chosen channel.</summary>
        public float PositionX { get; set; }
        public float PositionY { get; set; }
        public float[] PositionZs { get; set; } = new float[0];
        /// <summary>True: heights are taken from the measurement kept under LayoutName.</summary>
        public bool isCanDowning { get; set; }
        public string LayoutName { get; set; }
        /// <summary>Written by the job: the mean height and the first channel's Y.</summary>
        public float TipPitch { get; set; }
        public float FirstTipY { get; set; }
    }
}
