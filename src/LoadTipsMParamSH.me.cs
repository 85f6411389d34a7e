namespace DriverLib.Engine
{
    /// <summary>Elisa LoadTip request: rack XY, the 1-based tips to load and their seat Z (Z grows downward).</summary>
    public partial class LoadTipsMParamSH
    {
        public int[] TipIndexes { get; set; } = new int[0];
        public float[] TipSeats { get; set; } = new float[0];
        /// <summary>Z the tips are lifted to after loading.</summary>
        public float TipIndex1 { get; set; }
        public float XBias { get; set; }
        public float YBias { get; set; }
        /// <summary>Tip disk Z target (at least 9).</summary>
        public float SeatGap { get; set; }
        /// <summary>0 refused, 1 press with LoadTipMBias.</summary>
        public int OpType { get; set; }
        public float LoadTipMBias { get; set; }
        public float TipOffset { get; set; }
    }
}
