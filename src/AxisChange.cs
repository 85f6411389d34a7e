using DriverLibrary;

namespace DriverLib.Engine
{
    /// <summary>
    /// Names of an arm's drive axes, as MachineNucleicAcid_1.PullAndPress addresses them.
    /// </summary>
    public static class AxisChange
    {
        public static string AxisChange_X(AxisSet arm) => arm.X;
        public static string AxisChange_Y(AxisSet arm) => arm.Y;
        public static string AxisChange_Z(AxisSet arm) => arm.Z;
    }
}
