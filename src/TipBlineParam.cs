namespace DriverLib.Engine
{
    /// <summary>
    /// Parameters of a tip-box (B-line) load or unload: the slot whose TIP_Z axis does the
    /// work and the X/Y position the tip arm moves to before and after it.
    /// </summary>
    public class TipBlineParam
    {
        public int slotId { get; set; }
        public float xAxisVal { get; set; }
        public float yAxisVal { get; set; }
    }
}
