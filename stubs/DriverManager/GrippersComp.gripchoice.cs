// Stand-in for the maker's DriverManager.GrippersComp: the members the base machine's gripper, Choice,
// Coating and DistanceMeasure jobs call. A jaw position is the opening width on the gripper's jaw axis:
// closing onto a width above the axis minimum holds something, opening lets it go. The other moves drive
// the gripper's configured option, NA, X or rotate axis, or the named axis, inside its range.
using System.Collections.Generic;
using System.Linq;
using DriverLibrary;

namespace DriverManager
{
    public partial class GrippersComp
    {
        private bool MoveJaw(HXGripper g, float position)
        {
            if (g == null || !Connected || IsEMGStop) return false;
            HXAxis axis = g.AxisName != null ? FindAxis(g.AxisName) : null;
            float current = axis != null ? axis.Position : g.Position;
            if (axis != null && !MoveAxis(axis.Name, position)) return false;
            if (position < current) { g.IsOpen = false; g.IsHolding = axis == null || position > axis.MinPos; }
            else if (position > current) { g.IsOpen = true; g.IsHolding = false; }
            g.Position = position;
            return true;
        }

        private bool MoveGripperAxis(string name, string axisName, float position)
            => GetGripper(name) != null && axisName != null && MoveAxis(axisName, position);

        /// <summary>A gripper name (or its jaw axis name) moves the jaw; any other name moves that axis.</summary>
        private bool MoveNamed(string name, float position)
            => GetGripper(name) != null ? MoveJaw(GetGripper(name), position) : MoveAxis(name, position);

        private bool MoveRotate(HXGripper g, float angle)
        {
            if (g == null || !Connected || IsEMGStop) return false;
            if (g.RotateAxisName != null && !MoveAxis(g.RotateAxisName, angle)) return false;
            g.Angle = angle;
            return true;
        }

        public Dictionary<string, HXGripper> gripperDic => Grippers.ToDictionary(g => g.Name);
        public object Componet(string name) => GetGripper(name);
        public object GetFromId(string name) => GetGripper(name);
        public object GetGripersByArmName(string name) => GetGripper(name);
        public object GetTag(string name) => GetGripper(name);
        public object SelectedObject(string name) => GetGripper(name);
        public T Get<T>(string name) where T : class => GetGripper(name) as T;

        public bool MoveSingleAbsSync(string name, float position, int speed, float torque, int timeout) => MoveJaw(GetGripper(name), position);
        public bool GripperGoTargetPos(string name, float position, int speed, float torque, int timeout) => MoveJaw(GetGripper(name), position);
        public bool MoveGripperAbsSync(string name, float position, int speed, float torque, int timeout) => MoveJaw(GetGripper(name), position);
        public bool MoveOpenCloseSync(string name, float position, int speed, float torque, int timeout) => MoveJaw(GetGripper(name), position);
        public bool GripperAction(string name, float position, int speed, float torque, int timeout) => MoveJaw(GetGripper(name), position);
        public bool CloseGripper(string name, float position, int speed, int torque, int timeout) => MoveJaw(GetGripper(name), position);
        public bool MoveAbsG(string name, float position, int moveVelocity, float maxTorque, int waitTime) => MoveJaw(GetGripper(name), position);
        public bool MoveAbs(string name, float position, int speed = 100, float torque = 0) => MoveNamed(name, position);
        public bool MoveTo(string name, float position, int speed, float torque, int timeout) => MoveNamed(name, position);
        public bool AbsMoveStop(string name, float position, int speed = 100, float torque = 0, int timeout = 60) => MoveNamed(name, position);
        public bool MoveAbsSync(string name, float position, int speed, float torque, int timeout) => MoveNamed(name, position);
        public bool MoveAbsNoCheck(string name, float position, int speed, float torque, int timeout) => MoveNamed(name, position);
        public bool M(string name, float position, int speed) => MoveNamed(name, position);
        public bool MoveOptionAbsSync(string name, float position, int speed, float torque, int timeout) => MoveGripperAxis(name, GetGripper(name)?.OptionAxisName, position);
        public bool MoveAbsQ(string name, float position, int moveVelocity, float maxTorque, int waitTime) => MoveGripperAxis(name, GetGripper(name)?.OptionAxisName, position);
        public bool MoveAbsDoubleSync(string name, float position, int speed, float torque, int timeout) => MoveGripperAxis(name, GetGripper(name)?.AxisNAName, position);
        public bool MoveXAbsSync(string name, float position, int speed, float torque, int timeout) => MoveGripperAxis(name, GetGripper(name)?.AxisXName, position);
        public bool MoveRotateAbsSync(string name, float angle, int speed, float torque, int timeout) => MoveRotate(GetGripper(name), angle);
    }
}
