// Stand-in for what the maker's AxesComp.GetByName hands back: an axis, or an arm (axis set) by name.
namespace DriverLibrary
{
    public partial class DeviceRef
    {
        public HXAxis Axis { get; }
        public AxisSet Arm { get; }
        public DeviceRef(HXAxis axis, AxisSet arm) { Axis = axis; Arm = arm; }
        public HXAxis X => Arm?.GetAxis(Arm.X);
        public HXAxis Y => Arm?.GetAxis(Arm.Y);
        public HXAxis Z => Arm?.GetAxis(Arm.Z);
        public static explicit operator HXAxis(DeviceRef device) => device?.Axis;
    }
}
