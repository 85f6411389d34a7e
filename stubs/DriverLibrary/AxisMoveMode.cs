// Stand-in for the maker's DriverLibrary.AxisMoveMode: the interpolation modes a merged move can take.
namespace DriverLibrary
{
    public enum AxisMoveMode { RoughHpsTriggerNoReset }
}
