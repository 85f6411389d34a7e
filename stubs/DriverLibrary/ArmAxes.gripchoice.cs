// Stand-in for the maker's per-arm axis view: the coating arm's name and its X/Y/Z axes.
namespace DriverLibrary
{
    public partial class ArmAxes
    {
        public string Name => set.Id.ToString();
        public HXAxis XCAxis => set.GetAxis(set.X);
        public HXAxis YCAxis => set.GetAxis(set.Y);
        public HXAxis ZCAxis => set.GetAxis(set.Z);
    }
}
