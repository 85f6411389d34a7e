// Stand-in for the maker's DriverLibrary.HXAxis: the lower travel limit of an axis.
namespace DriverLibrary
{
    public partial class HXAxis
    {
        public float Lower => MinPos;
    }
}
