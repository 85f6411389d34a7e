// Stand-in for the maker's DriverManager.DistaneMeasuresComp: a sensor by name (X9 jobs).
namespace DriverManager
{
    public partial class DistaneMeasuresComp
    {
        public global::DriverLibrary.HXDistaneMeasure GetDistance(string name) => GetDistanceMeasureByType(name);
        public object GetComponent(string name) => GetDistanceMeasureByType(name);
        /// <summary>A sensor by its id, else by its name.</summary>
        public object AxesSet(string id) => (object)System.Linq.Enumerable.FirstOrDefault(Measures, m => m.Id == id) ?? GetDistanceMeasureByType(id);
        public global::DriverLibrary.HXDistaneMeasure GetUnit(string name) => GetDistanceMeasureByType(name);
    }
}
