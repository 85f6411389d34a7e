// Stand-in for the maker's DriverLibrary.AxisFunctionRole: the role of an axis in an arm (config "Role").
namespace DriverLibrary
{
    public enum AxisFunctionRole { None, XC, YC, ZC }
}
