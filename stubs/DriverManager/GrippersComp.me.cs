// Stand-in pieces for DriverManager.GrippersComp (Elisa): gripper-axis moves by name, landing at once.
namespace DriverManager
{
    public partial class GrippersComp
    {
        public bool LocatMove(string name, float position, int speed, int acc, int timeout) => MoveAbs(name, position);
        public bool ExecLocMove(string name, float position, int speed, float torque, int timeout) => MoveAbs(name, position);
        public bool ExecHomeMove(string name, int timeout) => HomeMove(name, timeout);
    }
}
namespace DriverManager
{
    public partial class GrippersComp
    {
        /// <summary>Moves the named axis of the gripper to the top of its configured range.</summary>
        public bool MoveToMaxLocation(string gripperName, string axisName, int speed, float torque, int timeout)
            => GetGripper(gripperName) != null && FindAxis(axisName) != null && MoveAxis(axisName, FindAxis(axisName).MaxPos);
        /// <summary>Opens the gripper (jaw axis to its maximum), or moves a plain axis to its maximum.</summary>
        public bool OpenToLocation(string name, int timeout)
        {
            var g = GetGripper(name);
            var axis = g != null && g.AxisName != null ? FindAxis(g.AxisName) : FindAxis(name);
            return axis != null && MoveNamed(name, axis.MaxPos);
        }
        public bool MoveGrab(string name, float position, int speed, float torque, int timeout) => MoveNamed(name, position);
    }
}
