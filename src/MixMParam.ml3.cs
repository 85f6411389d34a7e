namespace DriverLib.Engine
{
    // Settings the MITAFEN machine (MachineMITAFEN) reads from this parameter.
    public partial class MixMParam
    {
        public bool IsLayerError { get; set; }
        public float airVolume { get; set; }
        public float blowHeight { get; set; }
        public int blowLayer { get; set; }
        public int blowPosInterval { get; set; }
        public float mixCircles { get; set; }
        public float mixHeight { get; set; }
        public int mixLayer { get; set; }
        public float mixPos { get; set; }
        public float mixPosAspLimit { get; set; }
        public float mixPosDisLimit { get; set; }
        public int mixPosInterval { get; set; }
        public float mixPosY { get; set; }
        public float mixVolume { get; set; }
        public float safeZ { get; set; }
    }
}
