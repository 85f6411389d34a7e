// Stand-in for the maker's DriverManager.GrippersComp: the gripper reset the Elisa mix calls.
using DriverLibrary;

namespace DriverManager
{
    public partial class GrippersComp
    {
        /// <summary>Resets the gripper: it homes, opens and drops what it held.</summary>
        public bool Home(string name, float position, int speed, float torque, int timeout) => HomeGripper(name, timeout);
        /// <summary>The jaw, and the Y (lift) axis, of the gripper at a 0-based position.</summary>
        public bool MoveAbs(int index, float position, int speed, float torque, int timeout)
            => index >= 0 && index < Grippers.Count && Move(Grippers[index].Name, position, speed);
        public bool MoveAbsY(int index, float position, int speed, float torque, int timeout)
            => index >= 0 && index < Grippers.Count && Grippers[index].AxisYName != null && MoveAxis(Grippers[index].AxisYName, position);
        public HXGripper FindGripperByName(string name) => GetGripper(name);
        /// <summary>Moves the gripper's claw (jaw) to the position.</summary>
        public bool MoveClaw(string name, float position, int speed, float torque, int timeout) => Move(name, position, speed);
    }
}
