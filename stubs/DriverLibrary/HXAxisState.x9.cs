// Stand-in for the maker's DriverLibrary.HXAxisState: the axis's current velocity (0 when it stands still).
namespace DriverLibrary
{
    public partial class HXAxisState
    {
        public float currentVelocity { get; set; }
    }
}
