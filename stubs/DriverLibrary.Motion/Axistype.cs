// Stand-in for the maker's DriverLibrary.Motion.Axistype: axis roles of the shuttle engine.
namespace DriverLibrary.Motion
{
    public enum Axistype
    {
        AxisGrab,
        AxisX,
        AxisY,
        AxisZ
    }
}
