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
        /// <summary>A gripper move with a holding force closes on what lies between the fingers (Grip); without force it only moves.</summary>
        public bool MoveAxisAsync(string name, float position, int speed, float torque, int timeout)
            => torque > 0 && GetGripper(name) != null ? Grip(name, position, speed, torque, timeout) : Move(name, position);
        public bool GrabBoard(string name, float position, float speed, float torque, int timeout) => Grip(name, position, (int)speed, torque, timeout);
        // ---- NucleicAcid_2 / mRNA forms ----
        public HXGripper GetByName(string name) => GetGripper(name);
        public HXGripper Find(string name) => GetGripper(name);
        public HXGripper GetGripperByName(string name) => GetGripper(name);
        public HXGripper GetRealGripperDevice(string name) => GetGripper(name);
        /// <summary>The gripper of an arm (the arm's position in the list, 1-based).</summary>
        public string GetGripperId(int armId) => GetGripper(armId)?.Name;
        public string GetGripYAxisName(int armId) => GetGripper(armId) is HXGripper g && g.axesDisplacement.TryGetValue("Y", out string y) ? y : null;
        public string GetGripZAxisName(int armId) => GetGripper(armId)?.ZAxisName;
        public float MotorPulseToDistance(int axisIndex, float pulses) => pulses;
        public void UpdateStatus() { }
        public bool SetForce(string name, int force) => Connected && GetGripper(name) != null;
        public bool SetAxisForce(string axisName, int force) => Connected && FindAxis(axisName) != null;
        public bool SetAxisForce(HXAxis axis, int force) => axis != null && SetAxisForce(axis.Name, force);
        public bool GHomeAxis(string name, float position, int speed, float torque, int timeout) => HomeMove(name, timeout);
        public bool ForceMove(string name, float position, int speed, float torque, int timeout) => Move(name, position);
        public bool GMoveAbsT(string name, float position, int speed, float torque, int timeout) => Move(name, position);
        public bool GripperMove(string name, float position, int speed, float torque, int timeout) => Move(name, position);
        public bool MoveAbsDist(string name, float position, float speed, float torque, int timeout) => Move(name, position);
        public bool MoveAbsTest(string name, float position, int speed, float torque, int timeout) => Move(name, position);
        public bool MoveAbsolute(string name, float position, int speed, float torque, int timeout) => Move(name, position);
        public bool MovePos(string name, float position, int speed, float torque, int timeout) => Move(name, position);
        public bool MoveGrip(string name, float position, int speed, float torque, int timeout) => MoveGripper(name, position, speed, 0, timeout);
        public bool MoveRotate(string name, float angle, int speed, float torque, int timeout) => Rotate(name, angle, speed, torque, timeout);
        public bool MoveGripperRotate(string name, float angle, int speed, float torque, int timeout) => Rotate(name, angle, speed, torque, timeout);
        /// <summary>Moves the gripper unit's lifting (Z) axis.</summary>
        public bool MoveZ(string name, float position, int speed, float torque, int timeout) => GetGripper(name) is HXGripper g && MoveAxis(g.ZAxisName, position);
        public bool MoveGripperZ(string name, float position, int speed, float torque, int timeout) => MoveZ(name, position, speed, torque, timeout);
        public bool MoveAbsoluteZ(string name, float position, int speed, float torque, int timeout) => MoveZ(name, position, speed, torque, timeout);
        public bool GripperMoveAbsZ(string name, float position, int speed, float torque, int timeout) => MoveZ(name, position, speed, torque, timeout);
        /// <summary>Moves the gripper unit's Y axis (axesDisplacement["Y"]).</summary>
        public bool MoveY(string name, float position, int speed, float torque, int timeout)
            => GetGripper(name) is HXGripper g && g.axesDisplacement.TryGetValue("Y", out string y) && MoveAxis(y, position);
        public bool GrabPlate(string name, float position, float speed, float torque, int timeout) => Grip(name, position, (int)speed, torque, timeout);
    }
}
