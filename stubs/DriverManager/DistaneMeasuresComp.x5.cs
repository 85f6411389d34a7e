// Stand-in for the maker's DriverManager.DistaneMeasuresComp: a sensor looked up by its anchor name (X5 jobs).
namespace DriverManager
{
    public partial class DistaneMeasuresComp
    {
        public global::DriverLibrary.HXDistaneMeasure GetAnchorByName(string name) => GetDistanceMeasureByType(name);
    }
}

namespace DriverManager
{
    public partial class DistaneMeasuresComp
    {
        public object GetModule(string name) => GetDistanceMeasureByType(name);
    }
}

namespace DriverManager
{
    public partial class DistaneMeasuresComp
    {
        public object GetAll(string name) => GetDistanceMeasureByType(name);
    }
}
