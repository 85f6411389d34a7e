// Stand-in for the maker's DriverLibrary.HXDistaneMeasure: the Lite200 distance sensor's settings and reading.
namespace DriverLibrary
{
    // The Lite200 machine's distance sensor settings, read from config with the sensor.
    public partial class HXDistaneMeasure
    {
        public float NextPointXClearance { get; set; }
        public float NextPointYClearance { get; set; }
        public int SleepTime { get; set; }
        public float MaxDeviationDis { get; set; }
        public float DistanceMeasureWidth { get; set; }
        public float DistancSensorLocationX { get; set; }
        public float DistancSensorLocationY { get; set; }
        /// <summary>The sensor's reading: its configured distance to the deck surface beneath it.</summary>
        public double DistanceOutput { get; set; }
    }
}
