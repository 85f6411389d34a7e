// Stand-in for the maker's DriverManager.DistaneMeasuresComp: the arm's sensor by its settings key.
using DriverLibrary;
using System.Linq;

namespace DriverManager
{
    public partial class DistaneMeasuresComp
    {
        public HXDistaneMeasure GetArm(string key) => Measures.FirstOrDefault(m => m.Name == key);
    }
}
