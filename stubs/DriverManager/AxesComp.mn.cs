// Stand-in for the maker's DriverManager.AxesComp: the members the NucleicAcid_1/NucleicAcid_2/mRNA
// machines call. Moves land at once inside the configured range; settings are only kept.
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DriverLibrary;

namespace DriverManager
{
    public partial class AxesComp
    {
        public int CurrentArm { get; private set; }
        public int LockDriver { get; private set; }
        public bool Merged { get; private set; }
        public Dictionary<string, int> MotionVel { get; } = new Dictionary<string, int>();

        public void CheckSetupServoAlarm(CancellationTokenSource cts) { }
        public void ClearAlarm() => ResetAxisAlarm();
        public void EnableAxis(int index) { }
        public void EnableMotor() { }
        public AxisSet Find(int armId) => GetAxisSet(armId);
        public AxisSet getObj(int armId) => GetAxisSet(armId);
        public AxisSet GetAxesSetByName(int armId) => GetAxisSet(armId);
        public ArmAxes GetAxis(int armId) { var s = GetAxisSet(armId); return s == null ? null : new ArmAxes(s); }
        public string GetComCardNames() => Name;
        public HXAxis GetAxisByType(string name) => FindAxis(name);
        public float getLocation(HXAxis axis) => axis.Position;

        /// <summary>Stopped when no listed axis is running.</summary>
        public bool IsMoveStop(HXAxis[] axes, ref bool isStop)
        {
            isStop = axes.All(a => a != null && !a.IsRun);
            return Connected && axes.All(a => a != null);
        }

        public bool LinkMove(string name, float position, int speed) => MoveAll(new[] { name }, new[] { position });
        public bool LinkMove(string a1, string a2, string a3, float p1, float p2, float p3, int speed, bool wait) => MoveAll(new[] { a1, a2, a3 }, new[] { p1, p2, p3 });
        public bool Move1AxisRelative(string name, float distance, int speed, bool wait) => MoveAxisRelative(name, distance);
        public bool Move2AxesAbsolute(string a1, string a2, float p1, float p2, int speed, bool wait) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool MoveAbsolute(string name, float position, int speed, bool wait, int timeout) => MoveAll(new[] { name }, new[] { position });
        public bool MoveAsixPos(string name, float position, float speed, bool wait) => MoveAll(new[] { name }, new[] { position });
        public bool MoveAsixPos(string a1, string a2, float p1, float p2, float speed, bool wait) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool MoveAxisAsync(string name, float position, int speed, bool wait, int timeout) => MoveAll(new[] { name }, new[] { position });
        public bool MoveHomePosAsync(int armId) { var s = GetAxisSet(armId); return s != null && HomeAxes(new[] { s.X, s.Y, s.Z }.Where(n => !string.IsNullOrEmpty(n))); }
        public bool MoveTo(string name, float position, int speed, bool wait, int timeout) => MoveAll(new[] { name }, new[] { position });
        public bool MoveTo(string a1, string a2, float p1, float p2, int speed, bool wait) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool MoveToPostion(string a1, string a2, string a3, float p1, float p2, float p3, int speed, bool wait) => MoveAll(new[] { a1, a2, a3 }, new[] { p1, p2, p3 });
        public bool MoveToXYZConcurrently(string a1, string a2, string a3, float p1, float p2, float p3, int speed, bool wait) => MoveAll(new[] { a1, a2, a3 }, new[] { p1, p2, p3 });
        public bool MoveTowAxisAsync(string a1, string a2, float p1, float p2, int speed, bool wait) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool MoveWithInRange(string name, float position, int speed, bool wait, int timeout) => MoveAll(new[] { name }, new[] { position });
        public bool MoveWithInRange(string a1, string a2, float p1, float p2, int speed, bool wait) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool MoveWithInRange(string a1, string a2, string a3, float p1, float p2, float p3, int speed, bool wait) => MoveAll(new[] { a1, a2, a3 }, new[] { p1, p2, p3 });
        public bool RunToPos_Old(string name, float position, int speed, bool wait, int timeout) => MoveAll(new[] { name }, new[] { position });
        public bool RunToPos_Old(string a1, string a2, float p1, float p2, int speed, bool wait) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool SetAxisToPoint(string name, float position, int speed) => MoveAll(new[] { name }, new[] { position });
        public bool SetAxisToMulti(string a1, string a2, float p1, float p2, int speed = 100) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool SetAxisToMulti(string a1, string a2, string a3, float p1, float p2, float p3, int speed) => MoveAll(new[] { a1, a2, a3 }, new[] { p1, p2, p3 });
        public bool SetAxisScanMoveToMOdel(string name, int mode, int speed, float acc, float dec, float t1, float t2) => Connected && FindAxis(name) != null;
        public bool SetMerge(string[] names, bool merge) { Merged = merge; return Connected && names.All(n => FindAxis(n) != null); }
        public bool SetMotionVel(string name, int speed) { if (FindAxis(name) == null) return false; MotionVel[name] = speed; return Connected; }
        public bool SetAxisloadOn(string name, bool on) => SetIO(name, on);
        public bool SetAxisloadOn(int index, bool on) => SetOutport(index, on);
        public void SetArmByChannel(int armId) { CurrentArm = armId; }
        public void SetCurrentArm(int armId) { CurrentArm = armId; }
        public void SetCurrentAxisSetIndex(int armId) { CurrentArm = armId; }
        public void SetDriverCmdStateMachine(int armId) { CurrentArm = armId; }
        public void SetAxisWorkParam(int armId) { CurrentArm = armId; }
        public void SetLockDriver(int value) { LockDriver = value; }
        public void SetCodingWheelPosByIndex(int index) { }
        public void SetDynamicLevel(int level) { }
        public void SetMoveVelRatio(int ratio) { }
        public void SetZAxisWorkParam(int value) { }
        public void StopAsix(int armId) { StopMoveAll(); }
    }
}
