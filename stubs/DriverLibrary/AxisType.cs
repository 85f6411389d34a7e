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
        TipLeft,
        fd,
        xTbm,
        yg,
        ModuleGrip,
        gm,
        Grip_1,
        shaker,
        CLX,
        CLZ,
        CLC,
        TubeZ2,
        SolenoidGripper102,
        OscillatingShaker
    }
}
