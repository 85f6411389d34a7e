// Stand-in for the maker's DriverLibrary.HXGripper: the settings the MITAFEN jobs read (from config).
namespace DriverLibrary
{
    public partial class HXGripper
    {
        public float OffsetX { get; set; }
        public float OffsetY { get; set; }
        public float BaseWidth2 { get; set; }
    }
}
