// Stand-in for the maker's DriverManager.GrippersComp: homing moves of a gripper axis.
namespace DriverManager
{
    public partial class GrippersComp
    {
        public void HomeInit() { foreach (var a in Axes) a.IsHomed = false; }
        /// <summary>A gripper by its name or axis name, else the axis of that name.</summary>
        public new object ItemByName(string name) => (object)GetGripper(name) ?? FindAxis(name);
        public bool HomeMoveSingleAxis(string name, int timeout) => HomeMove(name, timeout);
        /// <summary>Moves a gripper axis to a position during homing (opening it).</summary>
        public bool MoveHome(string name, float position, int speed, float acc, int timeout) => MoveAxis(name, position);
        /// <summary>Homes a gripper axis to zero.</summary>
        public bool MoveHomeSpec(string name, int timeout) => HomeAxes(new[] { name });
        /// <summary>Moves the gripper (by gripper or axis name) to a position, range checked.</summary>
        public bool MoveAbsAccDccSimple(string name, float position, int speed, float acc, int timeout) => MoveGripperAxis(name, position);
        public bool MoveToPosWithDirection(string name, float position, int speed, int acc, int timeout) => MoveGripperAxis(name, position);
        /// <summary>Moves the Z axis of the gripper to a position.</summary>
        public bool ResetGripperZ(string name, float position, int speed, int acc, int timeout) => GetGripper(name) != null && MoveAxis(GetGripper(name).ZAxisName, position);
        private bool MoveGripperAxis(string name, float position)
        {
            string axis = GetGripper(name)?.AxisName ?? name;
            return CheckPosIsInRange(axis, position) && MoveAxis(axis, position);
        }
    }
}
