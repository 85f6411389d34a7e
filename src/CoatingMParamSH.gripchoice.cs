namespace DriverLib.Engine
{
    // Members the base Coating(CoatingMParamSH) (MachineBase.14.cs) reads.
    public partial class CoatingMParamSH
    {
        public int[] tipIds { get; set; }
        public float tipStartX { get; set; }
        public float tipStopX { get; set; }
        public float tipStartStopX { get; set; }
        public float wipeTime { get; set; }
        public float tipDistance { get; set; }
        public float wipePosX { get; set; }
        public float wipePosY { get; set; }
        public float[] speedPosZ { get; set; }
        public float safePosZ { get; set; }
        public bool IsCoatingPr600 { get; set; }
        public string WasterbasketType { get; set; }
        public string BasketPosition { get; set; }
        public int wipeNum { get; set; }
        public float wipeVelocity { get; set; }
    }
}
