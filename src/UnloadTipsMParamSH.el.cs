namespace DriverLib.Engine
{
    // Values MachineElisa.UnloadTip reads: the request id, the channel span, and the shake after
    // the drop (offsets from the unload point).
    public partial class UnloadTipsMParamSH
    {
        public int Id { get; set; }
        public float Span { get; set; }
        public bool IsShake { get; set; }
        public float ShakeX { get; set; }
        public float ShakeY { get; set; }
        public float ShakeZ { get; set; }
    }
}
