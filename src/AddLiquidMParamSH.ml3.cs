namespace DriverLib.Engine
{
    // Settings the MITAFEN machine (MachineMITAFEN) reads from this parameter.
    public partial class AddLiquidMParamSH
    {
        public float[] Pamout { get; set; }
        public int PumpID { get; set; }
        public float Velocity { get; set; }
        public float[] XPoins { get; set; }
        public float[] YPoins { get; set; }
        public float[] ZmlPtList { get; set; }
    }
}
