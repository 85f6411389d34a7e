namespace DriverLib.Engine
{
    // A distance-measurement point of the Lite200 machine also carries its probe height and speed.
    public partial class Point
    {
        public float Y1 { get; set; }
        public float Velocity { get; set; }
    }
}
