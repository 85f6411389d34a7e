namespace DriverLib.Engine
{
    // Settings the MITAFEN machine (MachineMITAFEN) reads from this parameter.
    public partial class LoadTipsMParam
    {
        public int HeadType { get; set; }
        public float LoadZMm { get; set; }
        public float SerialNo { get; set; }
        public float StartLocalX { get; set; }
        public float StartLocalY { get; set; }
        public float StartLocalZ { get; set; }
    }
}
