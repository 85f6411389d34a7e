// Stand-in for the maker's DriverManager axis-set lookup by arm index (AxesComp.Axes<AxisSet>(index)).
using DriverLibrary;

namespace DriverManager
{
    public static partial class AxesCompExtensions
    {
        public static T Axes<T>(this AxesComp comp, int index) where T : AxisSet => comp.GetAxisSet(index) as T;
    }
}
