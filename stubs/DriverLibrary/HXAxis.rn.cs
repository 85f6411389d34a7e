// Stand-in for the maker's DriverLibrary.HXAxis (mRNA members): the axis position under its other name.
namespace DriverLibrary
{
    public partial class HXAxis
    {
        [Newtonsoft.Json.JsonIgnore] public float AxisPosition => Position;
    }
}
