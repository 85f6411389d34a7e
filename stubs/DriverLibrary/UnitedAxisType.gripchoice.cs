// Stand-in for the maker's DriverLibrary.UnitedAxisType: the role tags an axis carries (config "Tags").
namespace DriverLibrary
{
    public enum UnitedAxisType { XY, GripperZ, CultTubeZ, CompensationZ }
}
