// Stand-in for the maker's axis-name helpers: an axis given by its name answers AxisName with that name.
namespace DriverLibrary
{
    public static partial class AxisNameExtensions
    {
        extension(string axisName)
        {
            public string AxisName => axisName;
        }
    }
}
