// Stand-in for the maker's DriverLibrary.HXDistaneMeasure: the members the T400 machine (MachineT400) reads.
namespace DriverLibrary
{
    public partial class HXDistaneMeasure
    {
        public float ZeroDistance { get; set; }
        /// <summary>The sensor's own length below its mount (mm).</summary>
        public float Length { get; set; }
        [Newtonsoft.Json.JsonIgnore] public float Delta => ZeroDistance;
        public float GetOffsetX() => ChannelPosOffsetX;
        public float GetOffsetY() => ChannelPosOffsetY;
    }
}
