// Stand-in for the maker's DriverManager.DistaneMeasuresComp: the member the T400 machine (MachineT400) calls.
using DriverLibrary;

namespace DriverManager
{
    public partial class DistaneMeasuresComp
    {
        public HXDistaneMeasure GetAxisByName(string name) => GetDistanceMeasureByType(name);
    }
}
