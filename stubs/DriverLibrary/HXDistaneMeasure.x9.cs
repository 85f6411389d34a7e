// Stand-in for the maker's DriverLibrary.HXDistaneMeasure: the sensor's offsets, settle delay and limits the X9 reads (config).
namespace DriverLibrary
{
    public partial class HXDistaneMeasure
    {
        [Newtonsoft.Json.JsonIgnore] public float Offset => OffsetZ;
        [Newtonsoft.Json.JsonIgnore] public float DistanceX => OffsetX;
        [Newtonsoft.Json.JsonIgnore] public float DistanceY => OffsetY;
        public int MeasureDelay { get; set; }
        /// <summary>Largest spread (max - min) of one measurement, and largest reading on a plate.</summary>
        public float MaxVar { get; set; }
        public float PlateRange { get; set; }
        [Newtonsoft.Json.JsonIgnore] public float distance => OffsetZ;
        /// <summary>Z offset of the sensor's objective from the channel (config).</summary>
        public float ObjectiveOffsetsZ { get; set; }
    }
}
