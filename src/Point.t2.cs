namespace DriverLib.Engine
{
    // MachineT200.DistanceMeasure notes each measuring point's distance from the scope start.
    public partial class Point
    {
        public float Distance { get; set; }
    }
}
