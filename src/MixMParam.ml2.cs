namespace DriverLib.Engine
{
    // Settings the Lite200 machine (MachineLite200) reads from this parameter. A second name of a
    // value that already has a store reads and writes that store.
    public partial class MixMParam
    {
        public float DspLiquidTH { get; set; }
        public bool IsOuterWall { get; set; }
        public float MixEndDspHeight { get; set; }
        public int MixEndDspPosFlag { get; set; }
        public bool MixIsWash { get; set; }
        public int MixLiquidInterval { get; set; }
        public float MixLiquidTH { get; set; }
        public float MixLiquidVolume { get; set; }
        public float MixLiquidZPos { get; set; }
        public Lite200MixPosition MixPos { get; set; } = new Lite200MixPosition();
        public float MixStartAspHeight { get; set; }
        public int MixStartAspPosFlag { get; set; }
        public float MixTime { get; set; }
        public float TipDeadVolume { get; set; }
        public float WashTipZPos { get; set; }
    }
}
