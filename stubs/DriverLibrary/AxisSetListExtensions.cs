// Stand-in for the maker's list helper GetElement: the axis set with the given id.
using System.Collections.Generic;
using System.Linq;

namespace DriverLibrary
{
    public static partial class AxisSetListExtensions
    {
        public static object GetElement(this List<AxisSet> sets, int id) => sets?.FirstOrDefault(s => s.Id == id);
    }
}
