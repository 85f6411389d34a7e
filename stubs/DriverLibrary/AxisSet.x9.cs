// Stand-in for the maker's DriverLibrary.AxisSet: the gripper Y and clamp axis names the X9 jobs read.
namespace DriverLibrary
{
    public partial class AxisSet
    {
        [Newtonsoft.Json.JsonIgnore] public string GripperYName => RoleAxis("GripperY");
        [Newtonsoft.Json.JsonIgnore] public string GripperClampName => GripperAxisName;
        [Newtonsoft.Json.JsonIgnore] public string ArmXAxisName => X;
        /// <summary>The arm's up/down axis the X9 head hangs on, parked at 0 before the arm travels.</summary>
        [Newtonsoft.Json.JsonIgnore] public string TipXAxisName => Z;
        [Newtonsoft.Json.JsonIgnore] public string GripperRAxisName => AxisGrabRotate;
        /// <summary>The arm axes parked before a measurement (first: lifted to 0; second: gripper travel) (config).</summary>
        public string[] Axis { get; set; } = new string[0];
        /// <summary>Gripper jaw axis, jaw width axis, gripper travel axis (an arm axis) and gripper name (config).</summary>
        public string[] Grippers { get; set; } = new string[0];
        [Newtonsoft.Json.JsonIgnore] public string ArmName => X;
        [Newtonsoft.Json.JsonIgnore] public string[] TipsName => TipZAxisNames;
        [Newtonsoft.Json.JsonIgnore] public string[] TipsZName => Tips;
        // The X9 head under the names MultiChoice uses: its Y (spacing) and Z axes, the gripper (jaw
        // axis and gripper name), the arm's up/down axis and the gripper travel axis.
        [Newtonsoft.Json.JsonIgnore] public string[] tec => TipYAxisNames;
        [Newtonsoft.Json.JsonIgnore] public string[] tip => TipZAxisNames;
        [Newtonsoft.Json.JsonIgnore] public string gripper => GripperAxisName;
        [Newtonsoft.Json.JsonIgnore] public string gripperHead => GripperAxisName;
        [Newtonsoft.Json.JsonIgnore] public string gripperAxis => GripperAxisName;
        [Newtonsoft.Json.JsonIgnore] public string xy => Z;
        [Newtonsoft.Json.JsonIgnore] public string ztec => AxisGrabFB;
        [Newtonsoft.Json.JsonIgnore] public string RLRWAxisName => AxisGrabFB;
        /// <summary>The arm axes a transport uses: Z, Y, X (config).</summary>
        public string[] AllUseAxis { get; set; } = new string[0];
        /// <summary>The gripper's jaw axis and break axis for Pick (config).</summary>
        public string GripAxis { get; set; }
        public string BreakAxis { get; set; }
    }
}
