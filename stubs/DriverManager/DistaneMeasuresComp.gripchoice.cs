// Stand-in for the maker's DriverManager.DistaneMeasuresComp: the lookups the base machine's
// DistanceMeasure, Choice and Coating jobs call. Readings come from the sensor's configured geometry and
// the positions of the axes it rides on (GetDistance).
using System.Collections.Generic;
using System.Linq;
using DriverLibrary;

namespace DriverManager
{
    public partial class DistaneMeasuresComp
    {
        public bool IsValid => Connected;
        public Dictionary<string, HXDistaneMeasure> HXdistaneMeasures => Measures.ToDictionary(m => m.Name);
        public HXDistaneMeasure DistaneMeasures(string name) => GetDistanceMeasureByType(name);
        public HXDistaneMeasure FindDistanceMeasure(string name) => GetDistanceMeasureByType(name);
        public HXDistaneMeasure GetDistaneMeasure(string name) => GetDistanceMeasureByType(name);
        public T Get<T>(string name) where T : class => GetDistanceMeasureByType(name) as T;
        public object GetAxisSet(string name) => GetDistanceMeasureByType(name);
        public object GetDevice(string name) => GetDistanceMeasureByType(name);
        public object GetTag(string name) => GetDistanceMeasureByType(name);
        public object SelectedObject(string name) => GetDistanceMeasureByType(name);
        public object GetFromId(string id) => Measures.FirstOrDefault(m => m.Id == id);
        public bool GetDistance(string name, ref float distance) => GetDistance(name, ref distance, 1);
    }
}
