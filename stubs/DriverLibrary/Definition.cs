// Stand-in for the maker's DriverLibrary.Definition table: the kinds of the gantry axes (each axis is named as its kind).
namespace DriverLibrary
{
    public static partial class Definition
    {
        public enum AxisType { X, Y, Z1, Z2 }
    }
}
