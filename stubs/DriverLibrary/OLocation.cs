// Stand-in for the maker's DriverLibrary.OLocation: where channel (column) col of an arm stands relative to
// its first channel, from the arm's channel pitch in config.
namespace DriverLibrary
{
    public static partial class OLocation
    {
        public static Point3D GetArmLocation(int armId, int col)
        {
            AxisSet arm = DriverManager.AxesComp.CurrentInstance?.GetAxisSet(armId);
            return arm == null ? new Point3D(0, 0, 0) : arm.GetTipPoint(new Point3D(0, 0, 0), col);
        }
    }
}
