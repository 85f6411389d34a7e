// Stand-in for the maker's per-arm axis view (AxesComp.GetAxis(armId)): the arm's axes as objects,
// taken from the arm's AxisSet and the component's simulated axes.
namespace DriverLibrary
{
    public partial class ArmAxes
    {
        private readonly AxisSet set;
        public ArmAxes(AxisSet set) { this.set = set; }
        public HXAxis AxisX => set.GetAxis(set.X);
        public HXAxis AxisY => set.GetAxis(set.Y);
        public HXAxis AxisZ => set.GetAxis(set.Z);
        public HXAxis AxisA => set.GetAxis(set.A);
        public HXAxis AxisTips => set.GetAxis(set.TipAxisName);
        public string GetAxisName(AxisType type) => type == AxisType.X ? set.X : type == AxisType.Y ? set.Y : type == AxisType.Z ? set.Z : null;
    }
}
