// Stand-in for the maker's DriverManager.GrippersComp: members the T200 machine calls (clipper enable,
// gripper init, the chamber transfer turn).
namespace DriverManager
{
    public partial class GrippersComp
    {
        public bool ClipperEnabled { get; private set; } = true;
        public bool EnableClipper(bool enable) { ClipperEnabled = enable; return Connected; }
        public bool GripperInitialization(string name, int timeout) => HomeMove(name, timeout);
        public object GetGripperItemByGripperName(string name) => GetGripper(name);
        public bool MoveToStop() => StopMoveAll();
        /// <summary>Turns the gripper down to the transfer height and hands its object over (opens).</summary>
        public bool Turn(string name, float height, int speed, float torque, int timeout)
        {
            var g = GetGripper(name);
            if (g == null || !Connected || !Move(name, height, speed)) return false;
            g.IsHolding = false;
            g.IsOpen = true;
            return true;
        }
    }
}
