// Stand-in for the maker's DriverManager.GrippersComp (mRNA members): a gripper's rotation and its jaw width by gripper name.
namespace DriverManager
{
    public partial class GrippersComp
    {
        public bool MoveAbsRotate(string name, float angle, int speed, float torque, int timeout) => MoveRotate(GetGripper(name), angle);
        public bool MoveAbsWidth(string name, float width, int speed, float torque, int timeout) => MoveJaw(GetGripper(name), width);
    }
}
