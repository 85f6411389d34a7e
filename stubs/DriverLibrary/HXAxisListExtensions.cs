// Stand-in for the maker's lookup of an axis by name in an axis list.
using System.Collections.Generic;
using System.Linq;

namespace DriverLibrary
{
    public static partial class HXAxisListExtensions
    {
        public static HXAxis ByName(this List<HXAxis> axes, string name) => axes.FirstOrDefault(a => a.Name == name);
    }
}
