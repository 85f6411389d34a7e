using System.Linq;
using DriverLibrary;
using DriverManager;

namespace DriverLib.Engine
{
    /// <summary>
    /// The Elisa machine's lookups by axis-set name: the axis names of the named set (from the axis
    /// component's settings), the index of its gripper, and whether a gripper has a Y axis.
    /// </summary>
    public static class ElisaHelper
    {
        private static AxisSet Set(string axisSetName) => AxesComp.CurrentInstance?.AxisSets.FirstOrDefault(s => s.Name == axisSetName);

        public static string ToXAxisName(string axisSetName) => Set(axisSetName)?.X;
        public static string ToYAxisName(string axisSetName) => Set(axisSetName)?.Y;
        public static string ToZAxisName(string axisSetName) => Set(axisSetName)?.Z;
        public static string ToGripperAxisName(string axisSetName) => Set(axisSetName)?.GripperAxisName;
        public static string ToGripperYAxisName(string axisSetName) => Set(axisSetName)?.GripperYAxis;
        public static string ToDropAxisName(string axisSetName) => Set(axisSetName)?.DropAxisName;

        /// <summary>Position (0-based) of the set's gripper among the gripper component's grippers; -1 when it has none.</summary>
        public static int ToGripperIndex(string axisSetName)
        {
            var grippers = GrippersComp.CurrentInstance;
            var gripper = grippers?.GetGripper(ToGripperAxisName(axisSetName));
            return gripper == null ? -1 : grippers.Grippers.IndexOf(gripper);
        }

        /// <summary>True when the gripper has a Y (lift) axis of its own.</summary>
        public static bool HasYAxis(HXGripper gripper) => !string.IsNullOrEmpty(gripper?.AxisYName);
    }
}
