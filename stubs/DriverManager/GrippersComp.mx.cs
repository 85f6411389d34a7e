// Stand-in for the maker's DriverManager.GrippersComp: homing moves of a gripper axis.
using System.Linq;
using DriverLibrary;

namespace DriverManager
{
    public partial class GrippersComp
    {
        public void HomeInit() { foreach (var a in Axes) a.IsHomed = false; }
        /// <summary>Reads the object sensor of the gripper; the state is kept on the gripper.</summary>
        public void GripperDetect(string axisName) { }
        public object GetInfo(string name) => GetGripper(name);
        /// <summary>Moves an axis of the gripper unit to a position (range checked).</summary>
        public bool SetPos(string axisName, float position, int speed, int acc, int timeout) => CheckPosIsInRange(axisName, position) && MoveAxis(axisName, position);
        /// <summary>Homes an axis of the gripper unit.</summary>
        public bool SetPos(string axisName, int timeout) => HomeAxes(new[] { axisName });
        /// <summary>Moves the gripper axis to its home-side position during homing.</summary>
        public bool GripHomeMove(string name, float position, int speed, int acc, int timeout) => MoveGripperAxis(name, position);
        /// <summary>True once the gripper's axis stands still without alarm.</summary>
        public bool GripperMotionMonitor(string name, int timeout)
        {
            var axis = FindAxis(GetGripper(name)?.AxisName ?? name);
            return Connected && axis != null && !axis.IsAlarm;
        }
        /// <summary>Homes the gripper axis and reports whether it reached home.</summary>
        public bool GripHomeMoveMonitor(string axisName, int timeout) => HomeAxes(new[] { axisName });
        /// <summary>The gripper that works with one of these axes (by its name or axis name).</summary>
        public HXGripper GetGripper(string[] names) => names.Select(n => GetGripper(n)).FirstOrDefault(g => g != null) ?? Grippers.FirstOrDefault();
        /// <summary>Moves the gripper's Z (pin) axis of the gripper working with these axes.</summary>
        public bool PinMove(string[] names, float position, int speed, int Acc, int timeout)
        {
            HXGripper g = GetGripper(names);
            return g != null && CheckPosIsInRange(g.ZAxisName, position) && MoveAxis(g.ZAxisName, position);
        }
        /// <summary>Initialises (homes) the gripper axis of the gripper working with these axes.</summary>
        public bool Init(string[] names, int speed)
        {
            HXGripper g = GetGripper(names);
            return g != null && HomeAxes(new[] { g.AxisName });
        }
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
        public bool MoveCorrectAbs(string name, float position, int speed, float acc, int timeout) => MoveGripperAxis(name, position);
        public bool MoveTransferAbs(string name, float position, int speed, float acc, int timeout) => MoveGripperAxis(name, position);
        /// <summary>Moves the Z axis of the gripper to a position.</summary>
        public bool ResetGripperZ(string name, float position, int speed, int acc, int timeout) => GetGripper(name) != null && MoveAxis(GetGripper(name).ZAxisName, position);
        private bool MoveGripperAxis(string name, float position)
        {
            string axis = GetGripper(name)?.AxisName ?? name;
            return CheckPosIsInRange(axis, position) && MoveAxis(axis, position);
        }
    }
}
