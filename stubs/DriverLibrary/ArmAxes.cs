// Stand-in for the maker's per-arm axis view: the coating arm's name and its X/Y/Z axes.
using System.Linq;

namespace DriverLibrary
{
    public partial class ArmAxes
    {
        public string Name => set.Id.ToString();
        public HXAxis XCAxis => set.GetAxis(set.X);
        public HXAxis YCAxis => set.GetAxis(set.Y);
        public HXAxis ZCAxis => set.GetAxis(set.Z);
    

        /// <summary>The arm's axis set this view was taken from.</summary>
        public static implicit operator AxisSet(ArmAxes axes) => axes?.set;
    

        private readonly AxisSet set;
        public ArmAxes(AxisSet set) { this.set = set; }
        public HXAxis AxisX => set.GetAxis(set.X);
        public HXAxis AxisY => set.GetAxis(set.Y);
        public HXAxis AxisZ => set.GetAxis(set.Z);
        public HXAxis AxisA => set.GetAxis(set.A);
        public HXAxis AxisTips => set.GetAxis(set.TipAxisName);
        public string GetAxisName(AxisType type) => type == AxisType.X ? set.X : type == AxisType.Y ? set.Y : type == AxisType.Z ? set.Z : null;
    
    

        private string Role(string key) => set.Roles != null && set.Roles.TryGetValue(key, out var n) ? n : null;
        /// <summary>Role "Sensors": comma-separated Z axes of the sensors.</summary>
        public string[] SensorNames => (Role("Sensors") ?? "").Split(',', System.StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToArray();
        public string GripperZName => Role("GripperZ");
        public string ViewMoveName => Role("ViewMove");
        public string ViewZName => Role("ViewZ");
        public string GripperName => Role("Gripper") ?? set.Gripper;
        public string GripAxisName => Role("GripAxis");
        public string BlistXName => Role("BlistX");
        public string BlistZName => Role("BlistZ");
        public string StokeUnitName => Role("StokeUnit");
        public string StokePushName => Role("StokePush");
    
    

        /// <summary>The set's first axis by card number (AxisIDs).</summary>
        public static explicit operator HXAxis(ArmAxes axes)
            => axes == null ? null : axes.set.Members.FirstOrDefault(a => axes.set.AxisIDs.Length > 0 && a.Id == axes.set.AxisIDs[0]);
    

        public string[] TipName => set.TipsY;
        public string[] TipNames => set.Tips;
        public string[] TipsNames => set.Tips;
    
    }
}
