namespace DriverLib.Engine
{
    // Settings the Lite machine (MachineLite) reads from this parameter. A second name of a value
    // that already has a store reads and writes that store.
    public partial class UnloadTipsMParam
    {
        public float disLoadFromTipY { get; set; }
        public float disTransY { get; set; }
        public float transXPos { get; set; }
        public float transYPos { get; set; }
    }
}
