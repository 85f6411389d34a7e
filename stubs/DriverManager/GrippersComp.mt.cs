// Stand-in for the maker's DriverManager.GrippersComp: the gripper calls MachineSH makes, in memory.
namespace DriverManager
{
    public partial class GrippersComp
    {
        public global::DriverLibrary.HXGripper GetGripperById(string name) => GetGripper(name);
        /// <summary>Opens the gripper to the given position (releasing what it holds).</summary>
        public bool Release(string name, float position, int speed, float torque, int timeout) => MoveGripper(name, position, speed, 0, timeout);
        /// <summary>Moves the clamp to the given position: closing past the empty position holds the object.</summary>
        public bool MoveClamp(string name, float position, int speed, float torque, int timeout) => Grip(name, position, speed, torque, timeout);
        public bool GripperMove(string name, float position, int speed, float torque) => GripperMove(name, position, speed, torque, 60);
        public bool MoveGripper(string name, float position, int speed, float torque, int timeout) => MoveGripper(name, position, speed, 0, timeout);
    }
}
