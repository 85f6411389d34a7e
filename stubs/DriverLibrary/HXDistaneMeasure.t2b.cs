// Stand-in for the maker's DriverLibrary.HXDistaneMeasure: the sensor's field size and its distance to the tip (config).
namespace DriverLibrary
{
    public partial class HXDistaneMeasure
    {
        public float SizeX { get; set; }
        public float SizeY { get; set; }
        public float DistanceTS { get; set; }
    }
}
