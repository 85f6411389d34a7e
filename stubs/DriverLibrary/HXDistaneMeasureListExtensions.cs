// Stand-in for the maker's lookup of a distance sensor by name in a sensor list.
using System.Collections.Generic;
using System.Linq;

namespace DriverLibrary
{
    public static partial class HXDistaneMeasureListExtensions
    {
        public static HXDistaneMeasure Get(this List<HXDistaneMeasure> measures, string name) => measures.FirstOrDefault(m => m.Name == name);
    }
}
