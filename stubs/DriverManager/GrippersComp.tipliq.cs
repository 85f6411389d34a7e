// Stand-in for the maker's DriverManager.GrippersComp: the gripper calls of the tip and liquid jobs.
// Each move lands the gripper (or, for an axis name, that axis) at once through Move.
using System.Threading;
using DriverLibrary;

namespace DriverManager
{
    public partial class GrippersComp
    {
        public new HXGripper this[string name] => GetGripper(name);

        public HXGripper GetAxes(string name) => GetGripper(name);
        public object GetAxisSet(string name) => GetGripper(name);
        public object GetAxisById(string name) => GetAxis(name);

        /// <summary>The heights the gripper is put aside at (its safe X, its W and jaw aside positions).</summary>
        public float GetCurrentZActionHeight(HXGripper gripper) => gripper.SafePosX;
        public float GetCurrentWActionHeight(HXGripper gripper) => gripper.AvoidAxisPosition;
        public float GetCurrentGActionHeight(HXGripper gripper) => gripper.AvoidGripperPosition;

        public bool CloseGripper(string name, float position, int speed, float timeOut, int force) => Grip(name, position, speed, force, (int)timeOut);
        public bool GripperCoordinateMove(string name, float position, int velocity, int acc, int flag) => Move(name, position, velocity);
        public bool GrpSyncMove(string name, float position, int moveSpeed, float timeOut, int releaseForce) => Move(name, position, moveSpeed);
        public bool MoveAbs(string name, float position, int speed, float timeOut, int force) => Move(name, position, speed);
        public bool MoveAbsSingle(string name, float position, int speed, float timeOut, int force) => Move(name, position, speed);
        public bool MoveAbsSingleSync(string name, float position, int speed, float timeOut, int force) => Move(name, position, speed);
        public bool MoveClampAbs(string name, float position, int speed, float timeOut, int force) => Move(name, position, speed);
        public bool MoveClampSync(string name, float position, int speed, float timeOut, int force) => Move(name, position, speed);
        public bool StopToCoverByLimit(string name, float position, int speed, float timeOut, int force) => Move(name, position, speed);

        /// <summary>Moves the gripper's Z (height) drive.</summary>
        public bool MoveAbsZ(string name, float position, int speed, float timeOut, int force) => MoveDrive(GetGripper(name)?.ZAxisName, position);
        public bool MoveZAbs(string name, float position, int speed, float timeOut, int force) => MoveAbsZ(name, position, speed, timeOut, force);
        /// <summary>Moves the gripper's Y (reach) drive; its axis is the gripper's X drive name.</summary>
        public bool MoveYAbs(string name, float position, int speed, float timeOut, int force) => MoveDrive(GetGripper(name)?.XName, position);
        public bool MoveRotateAbs(string name, float angle, int speed, float timeOut, int force) => Rotate(name, angle, speed, force, (int)timeOut);
        public bool MoveRotateSync(string name, float angle, int speed, float timeOut, int force) => Rotate(name, angle, speed, force, (int)timeOut);

        private bool MoveDrive(string axisName, float position) => axisName != null && MoveAxis(axisName, position);
    }
}
