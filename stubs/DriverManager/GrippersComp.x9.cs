// Stand-in for the maker's DriverManager.GrippersComp: the clamp move of the X9 gripper.
namespace DriverManager
{
    public partial class GrippersComp
    {
        public bool MoveAbsClamp(string name, float position, int speed, float torque, int timeout) => MoveAbs(name, position, speed, torque);
        /// <summary>A gripper by its name or jaw axis, else an axis.</summary>
        public object FetchDevice(string name) => (object)GetGripper(name) ?? FindAxis(name);
        public bool RotateGripperOut(string name, float angle, int speed, float torque, int timeout) => MoveRotateAbsSync(name, angle, speed, torque, timeout);
        public object AxesSet(string name) => GetGripper(name);
        public bool Move(string name, float position, int speed, int synType, int Timeout) => Move(name, position, speed, 0f, Timeout);
        public bool MoveAbsPlace(string name, float position, int speed, float torque, int timeout) => MoveAbs(name, position, speed, torque);
        public bool MoveAbsToWantedPosition(string name, float position, int speed, float torque, int timeout) => MoveAbs(name, position, speed, torque);
        public bool MoveBreakAbsToWantedPosition(string name, float position, int speed, float torque, int timeout) => MoveAbs(name, position, speed, torque);
    }
}
