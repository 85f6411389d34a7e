// Stand-in for the maker's DriverLibrary.HXDistaneMeasure: the X5's reading limit without a rack, and the sensor's result buffer.
using Newtonsoft.Json;

namespace DriverLibrary
{
    public partial class HXDistaneMeasure
    {
        /// <summary>Largest reading accepted when no rack is on the deck (config).</summary>
        public float MaxDistanceNoRack { get; set; }
        [JsonIgnore] public HXDistaneMeasure Sensor => this;
        /// <summary>Each GetDistance computes a fresh reading from the axes, so no old result is kept to clear.</summary>
        public void ResetResult() { }
    }
}

namespace DriverLibrary
{
    public partial class HXDistaneMeasure
    {
        /// <summary>The reading at the axes' current positions.</summary>
        public double GetDistance() => ReadDistance();
    }
}

namespace DriverLibrary
{
    public partial class HXDistaneMeasure
    {
        /// <summary>Offset of the calibrating tip from the sensor's reading (config).</summary>
        public float DistanceOffset { get; set; }
    }
}

namespace DriverLibrary
{
    // X5 Coating (config): the camera's Z offset and the size of the area it sees.
    public partial class HXDistaneMeasure
    {
        public float Zoffset { get; set; }
        public float AreaLenth { get; set; }
        public float AreaWidth { get; set; }
    }
}
