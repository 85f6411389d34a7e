// Stand-in for the maker's DriverLibrary.XAxis: a gantry axis as its driver sees it (its safe position from config).
namespace DriverLibrary
{
    public partial class XAxis
    {
        private readonly HXAxis axis;
        public XAxis(HXAxis axis) { this.axis = axis; }
        public string Name => axis.Name;
        public float SafePos => axis.SafePos;
    }
}
