namespace DriverLib.Engine
{
    // Settings the Lite200 machine (MachineLite200) reads from this parameter. A second name of a
    // value that already has a store reads and writes that store.
    public partial class LoadTipsMParam
    {
        public float safeMaxPosOfTip { get; set; }
        public float safeMinPosOfTip { get; set; }
        public float yPosForStockDish { get; set; }
        public float zPosForStockDish { get; set; }
    }
}
