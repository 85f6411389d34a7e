// Stand-in for the maker's DriverManager.GrippersComp: the members the T400 machine (MachineT400) calls.
// Each move goes through Move (a gripper by name, else one of the unit's axes).
using DriverLibrary;

namespace DriverManager
{
    public partial class GrippersComp
    {
        public void ClearAxesErrors() => ResetAxisAlarm();
        public HXGripper GetComponent(string name) => GetGripper(name);
        public object GetComponentById(string name) => GetGripper(name);
        /// <summary>A gripper by name, else one of the unit's axes as a single-axis device.</summary>
        public object GetDevice(string name) => (object)GetGripper(name) ?? (FindAxis(name) is HXAxis a ? new HXSingleAxis(a, this) : null);
        public object GetGrip(string name) => GetGripper(name);
        public bool GotoSpeed(string name, float position, int speed, float torque, int timeout) => Move(name, position, speed);
        public bool MoveAbsNoWait(string name, float position, int speed, float torque, int timeout) => Move(name, position, speed);
        public bool MoveAbsZnoWait(string name, float position, int speed, float torque, int timeout) => Move(name, position, speed);
        public bool MoveAbsByGripperName(string name, float position, int speed, float torque, int timeout) => Move(name, position, speed);
        public bool MoveAbsR(string name, float position, int speed, float torque, int timeout) => Move(name, position, speed);
        public bool MoveAbsY(string name, float position, int speed, float torque, int timeout) => Move(name, position, speed);
        public bool MoveGripAbs(string name, float position, int speed, float torque, int timeout) => Move(name, position, speed);
        public bool MoveXYZ(string name, float position, int speed, float torque, int timeout) => Move(name, position, speed);
        public bool MoveAxesPosNoAliveCheck(string name, float position, int speed, float torque, int timeout) => Move(name, position, speed);
        /// <summary>Moves the gripper (or axis) by a distance from where it stands.</summary>
        public bool MoveRelZ(string name, float distance, int speed, float torque, int timeout)
        {
            var g = GetGripper(name);
            var a = FindAxis(name);
            if (g == null && a == null) return false;
            return Move(name, (g != null ? g.Position : a.Position) + distance, speed);
        }
    }
}
