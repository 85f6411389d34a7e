// Stand-in for the maker's DriverManager.GrippersComp: the members the NucleicAcid_1/NucleicAcid_2/mRNA
// machines call; they act on the simulated grippers and axes of GrippersComp.
using System.Linq;
using DriverLibrary;

namespace DriverManager
{
    public partial class GrippersComp
    {
        /// <summary>True when the gripper unit has a pitch (Z) axis configured.</summary>
        public bool CheckGripperPitch() => Grippers.Any(g => g.ZAxisName != null && FindAxis(g.ZAxisName) != null);
        public void EnableMotor() { }
        public HXGripper FindGripper(string name) => GetGripper(name);
        public float GetThickness(string name) => GetGripper(name)?.Thickness ?? 0f;
        public bool Home(string name, int timeout) => HomeMove(name, timeout);
        public bool AbsMove(string name, float position, int speed, float torque, int timeout) => Move(name, position);
        public bool MoveAxisAsync(string name, float position, int speed, float torque, int timeout) => Move(name, position);
        public bool GrabBoard(string name, float position, float speed, float torque, int timeout) => Grip(name, position, (int)speed, torque, timeout);
        public bool GrabPlate(string name, float position, float speed, float torque, int timeout) => Grip(name, position, (int)speed, torque, timeout);
    }
}
