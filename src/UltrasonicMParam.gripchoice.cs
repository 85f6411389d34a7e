namespace DriverLib.Engine
{
    // Members the base DistanceMeasure(UltrasonicMParam) (MachineBase.4.cs) reads.
    public partial class UltrasonicMParam
    {
        public float X { get; set; }
        public float Y { get; set; }
        public int MoveType { get; set; }
        public float BL { get; set; }
        public float BW { get; set; }
        public float EL { get; set; }
        public float EW { get; set; }
        public float WL { get; set; }
        public float WW { get; set; }
        public string CultureName { get; set; }
        public float[] SceneNames { get; set; }
        public float[] CusordPositions { get; set; }
    }
}
