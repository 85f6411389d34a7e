// Stand-in for the maker's DriverManager.GrippersComp (mRNA members): a gripper's rotation and jaw width by name, a gripper
// by name, and jaw moves given a fractional speed.
namespace DriverManager
{
    public partial class GrippersComp
    {
        public bool MoveAbsRotate(string name, float angle, int speed, float torque, int timeout) => MoveRotate(GetGripper(name), angle);
        public bool MoveAbsWidth(string name, float width, int speed, float torque, int timeout) => MoveJaw(GetGripper(name), width);
        public bool OpenGripper(string name, float position, int speed, int torque, int timeout) => MoveNamed(name, position);
        public object GetSingleGripper(string name) => GetGripper(name);
        public bool MoveAbs(string name, float position, float speed, float torque) => MoveNamed(name, position);
        public bool MoveAbs(string name, float position, float speed, float torque, int timeout) => MoveNamed(name, position);
    }
}
