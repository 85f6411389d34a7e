// Values the T400 machine (MachineT400) reads from this parameter.
namespace DriverLib.Engine
{
    public partial class UnloadTipsMParamSH
    {
        public float[] EffectiveMaximumZ { get; set; }
        public float[] EffectiveZero { get; set; }
        public float R { get; set; }
        public int[] SHTipNo { get; set; }
        public float SafeZ { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }
    }
}
