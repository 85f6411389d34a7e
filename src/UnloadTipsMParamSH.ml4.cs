namespace DriverLib.Engine
{
    // Settings the Elisa machine (MachineElisa) reads from this parameter.
    public partial class UnloadTipsMParamSH
    {
        public int Id { get; set; }
        public bool IsShake { get; set; }
        public float SafeZ { get; set; }
        public float ShakeX { get; set; }
        public float ShakeY { get; set; }
        public float ShakeZ { get; set; }
        public float Span { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public float[] Z { get; set; }
    }
}
