// Stand-in for the maker's DriverLibrary.ComponentBase: the axis lookup the mRNA machine calls.
namespace DriverLibrary
{
    public partial class ComponentBase
    {
        public HXAxis GetFirstAxisByName(string name) => FindAxis(name);
    }
}
