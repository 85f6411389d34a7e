// Stand-in for the maker's DriverManager.DistaneMeasuresComp: lookup of a distance sensor by name (Lite200).
namespace DriverManager
{
    public partial class DistaneMeasuresComp
    {
        public global::DriverLibrary.HXDistaneMeasure GetDistanceMeasureByName(string name) => GetDistanceMeasureByType(name);
    }
}
