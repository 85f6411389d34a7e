// Stand-in for the maker's DriverManager.DistaneMeasuresComp: the distance sensors, with settings from
// config/<ModelType>/Components.json.
using System.Collections.Generic;
using System.Linq;
using DriverLibrary;

namespace DriverManager
{
    public partial class DistaneMeasuresComp : global::DriverLibrary.ComponentBase
    {
        public static DistaneMeasuresComp CurrentInstance { get; set; }

        public List<HXDistaneMeasure> Measures { get; set; } = new List<HXDistaneMeasure>();

        public HXDistaneMeasure GetDistanceMeasureByType(string type) => Measures.FirstOrDefault(m => m.Name == type);
    }
}
