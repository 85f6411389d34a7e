// Stand-in for the maker's DriverManager.GrippersComp (X5 members): the jaw move and the gripper Z brought to a stop position.
namespace DriverManager
{
    public partial class GrippersComp
    {
        public bool MoveAbsEx(string name, float position, int speed, float torque, int timeout) => Move(name, position, speed);
        public bool StopMove(string name, float position, int speed, float torque, int timeout) => MoveAbsZ(name, position, speed, torque, timeout);
    }
}

namespace DriverManager
{
    public partial class GrippersComp
    {
        /// <summary>A gripper by name, else an axis of the card.</summary>
        public object FindChannel(string name) => (object)GetGripper(name) ?? FindAxis(name);
        /// <summary>The jaw (hold) axis to a position.</summary>
        public bool MoveHoldAbs(string name, float position, int speed, float torque, int timeout) => MoveGripper(name, position, speed, torque, timeout);
        /// <summary>The gripper's rotation axis to an angle; needs a known gripper and the angle inside the axis' range.</summary>
        public bool MoveAngleAbs(string name, float angle, int speed, float torque, int timeout)
        {
            var g = GetGripper(name);
            if (g == null || !Connected || g.RotateAxisName == null || !CheckPosIsInRange(g.RotateAxisName, angle) || !MoveAxis(g.RotateAxisName, angle)) return false;
            g.Angle = angle;
            return true;
        }
    }
}

namespace DriverManager
{
    public partial class GrippersComp
    {
        public object GetModule(string name) => GetGripper(name);
        /// <summary>The jaw of the gripper (by its name or its jaw axis) to a position.</summary>
        public bool MoveAbsOne(string name, float position, int speed, float torque, int timeout) => MoveGripper(name, position, speed, torque, timeout);
    }
}

namespace DriverManager
{
    public partial class GrippersComp
    {
        public global::DriverLibrary.HXGripper GetItem(string name) => GetGripper(name);
        /// <summary>The jaw opens under force control to a position, letting go of what it held; the force is not simulated.</summary>
        public bool MoveForceAbsolute(string name, float position, int force, int speed, int timeout)
        {
            var g = GetGripper(name);
            if (g == null || !MoveGripper(name, position, speed, 0, timeout)) return false;
            g.IsOpen = true;
            g.IsHolding = false;
            return true;
        }
    }
}

namespace DriverManager
{
    public partial class GrippersComp
    {
        public object GetGripperByID(string name) => GetGripper(name);
    }
}

namespace DriverManager
{
    public partial class GrippersComp
    {
        /// <summary>The gripper's jaw (X) to a position.</summary>
        public bool MoveGripperAbsMsX(string name, float position, int speed, float torque, int timeout) => MoveGripper(name, position, speed, torque, timeout);
        /// <summary>The gripper's Y axis (config YAxisName) to a position inside its range.</summary>
        public bool MoveGripperAbsMsY(string name, float position, int speed, float torque, int timeout)
        {
            var g = GetGripper(name);
            return g != null && Connected && g.YAxisName != null && CheckPosIsInRange(g.YAxisName, position) && MoveAxis(g.YAxisName, position);
        }
    }
}

namespace DriverManager
{
    public partial class GrippersComp
    {
        public object GetValue(string name) => GetGripper(name);
    }
}
