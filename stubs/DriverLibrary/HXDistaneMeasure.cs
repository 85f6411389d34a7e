// Stand-in for the maker's DriverLibrary.HXDistaneMeasure: a distance sensor with its configured offsets.
namespace DriverLibrary
{
    public partial class HXDistaneMeasure
    {
        public string Name { get; set; }
        public float ChannelPosOffsetX { get; set; }
        public float ChannelPosOffsetY { get; set; }
        public float ChannelPosOffsetZ { get; set; }
        public int DelayTimeToMeasureAfterMove { get; set; }
        public float HeightTolerance { get; set; }
        public float MaxDistanceInPlate { get; set; }
        public float MaxDistanceInVision { get; set; }
    }
}
