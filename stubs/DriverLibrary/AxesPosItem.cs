// Stand-in for the maker's position entry of AxesPosManager: an axis name and its position.
namespace DriverLibrary
{
    public partial class AxesPosItem
    {
        public string AxisName { get; set; }
        public float AxisPos { get; set; }
    }
}
