// Stand-in for the maker's DriverLibrary.AxisType: the role an axis plays.
namespace DriverLibrary
{
    public enum AxisType
    {
        Unlimit,
        XY,
        GripperGrab,
        GripperZ,
        CompensationZ,
        CultTubeZ,
        X,
        Y,
        Z,
        Up,
        BigKawasaki,
        Denso,
        Epson,
        Yamaha,
        Gripper,
        GripperLeft,
        TipLeft
    }
}
