// Stand-in for the maker's DriverLibrary.HXDistaneMeasure: the sensor's mounting, range and deck geometry
// (config/<ModelType>/Components.json), from which DistaneMeasuresComp computes a reading.
using System.Collections.Generic;
using System.Linq;

namespace DriverLibrary
{
    public partial class HXDistaneMeasure
    {
        public float OriginOffset { get; set; }
        public float Range { get; set; }
        public float SafeRange { get; set; }
        public float Y { get; set; }
        public float Tolerance { get; set; }
        public float ZAxisOffset { get; set; }
        public float MeasurePosOffsetX { get; set; }
        public float MeasurePosOffsetY { get; set; }
        public float SensorStabilizationTime { get; set; }
        public float AllowMeasurementDifferenceMax { get; set; }
        public float AllowMaximumMeasureInterval { get; set; }
        public string XAxisName { get; set; }
        public string YAxisName { get; set; }
        public string ZAxisName { get; set; }
        /// <summary>Distance to the deck floor with the sensor's Z axis at 0.</summary>
        public float MountHeight { get; set; }
        /// <summary>Objects on the deck: XMin, XMax, YMin, YMax, Top (height above the floor).</summary>
        public List<float[]> Objects { get; set; } = new List<float[]>();

        /// <summary>Mounting height less Z travel less the top of the object under the sensor.</summary>
        public float Read(float x, float y, float z)
        {
            float top = Objects.Where(o => x >= o[0] && x <= o[1] && y >= o[2] && y <= o[3]).Select(o => o[4]).DefaultIfEmpty(0f).Max();
            return MountHeight - z - top;
        }
    }
}
