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

        /// <summary>Moves land at once, so no listed axis is still moving: the flag (stopped abnormally) stays false.</summary>
        public bool IsMoveStop(HXAxis[] axes, ref bool isStop)
        {
            isStop = axes.Any(a => a != null && a.IsRun);
            return Connected && axes.All(a => a != null);
        }

        /// <summary>A Z move down to the arm's tip pick height (TipPickZ in config) presses a tip onto the arm's channel.</summary>
        public bool LinkMove(string name, float position, int speed)
        {
            if (!MoveAll(new[] { name }, new[] { position })) return false;
            var set = AxisSets.FirstOrDefault(s => s.Z == name && s.TipPickZ > 0 && position >= s.TipPickZ);
            var tip = set == null ? null : Singleton<DriverManager.DriverLibrary.ComponentsManager>.Instance.ComponentDic.Values.OfType<TipsComp>()
                .Select(t => t.GetTip(set.TipAxisName)).FirstOrDefault(t => t != null);
            if (tip != null && !tip.HasTip) { tip.HasTip = true; tip.Volume = 0; }
            return true;
        }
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

        // ---- NucleicAcid_2 / mRNA forms ----
        public string ComeX => Name;
        public IEnumerable<AxisSet> axesGroup => AxisSets;
        public AxesComp axesGruoups => this;
        public void ClearError() => ResetAxisAlarm();
        public void ClearStop() { IsEMGStop = false; }
        public void UpdateStatus() { }
        public AxisSet GetArmAxisSet(int armId) => GetAxisSet(armId);
        public AxisSet GetAxisSet(uint armId) => GetAxisSet((int)armId);
        public AxisSet GetAxisGroup(int armId) => GetAxisSet(armId);
        /// <summary>The arm's lifting (Z) axis.</summary>
        public string GetArmAxisName(int armId) { var s = GetAxisSet(armId); return s?.ArmZAxisName ?? s?.Z; }
        public string[] GetTipAxes() => AxisSets.FirstOrDefault()?.TipZAxisNames ?? new string[0];
        public HXAxis GetAxisByName(string name) => FindAxis(name);
        public HXAxis GetAxisHX(string name) => FindAxis(name);
        public HXAxis GetAxisWithName(string name) => FindAxis(name);
        /// <summary>An axis or, failing that, an arm by its name (or "Arm" and its id); null when there is neither.</summary>
        public DeviceRef GetByName(string name)
        {
            var axis = FindAxis(name);
            var arm = axis == null ? AxisSets.FirstOrDefault(s => s.name == name || "Arm" + s.Id == name) : null;
            return axis == null && arm == null ? null : new DeviceRef(axis, arm);
        }
        public string GetAxisNameByIndex(int index) => index >= 1 && index <= Axes.Count ? Axes[index - 1].Name : null;
        /// <summary>Positions are kept in distance units, so a pulse count reads as the distance itself.</summary>
        public float MotorPulseToDistance(int axisIndex, float pulses) => pulses;
        public float GetRealDist(int axisIndex) => Axes.FirstOrDefault(a => a.AxisIndex == axisIndex)?.Position ?? 0f;
        public bool APosMove(string name, float position, int speed) => MoveAll(new[] { name }, new[] { position });
        public bool APosMove(string name, float position, int speed, bool wait, int timeout) => MoveAll(new[] { name }, new[] { position });
        public bool APosMove(string a1, string a2, float p1, float p2, int speed, bool wait) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool MoveAbsolute(string name, float position, int speed) => MoveAll(new[] { name }, new[] { position });
        public bool MoveAbsAsync(string name, float position, int speed) => MoveAll(new[] { name }, new[] { position });
        public bool MoveAbsLog(string name, float position, int speed) => MoveAll(new[] { name }, new[] { position });
        public bool MovePosAsync(string name, float position, int speed) => MoveAll(new[] { name }, new[] { position });
        public bool MoveAbsDist(string name, float position, float speed, bool wait, int timeout) => MoveAll(new[] { name }, new[] { position });
        public bool MoveAbsT(string name, float position, int speed, bool wait, int timeout) => MoveAll(new[] { name }, new[] { position });
        public bool MovePos(string name, float position, int speed, bool wait, int timeout) => MoveAll(new[] { name }, new[] { position });
        public bool MoveAbsDistXY(string a1, string a2, float p1, float p2, float speed, bool wait) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool MoveAbsXY(string a1, string a2, float p1, float p2, int speed, bool wait) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool MovePosXZ(string a1, string a2, float p1, float p2, int speed, bool wait) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool MoveAbsolute(string a1, string a2, float p1, float p2, int speed, bool wait) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool MoveRangeAbs(string a1, string a2, float p1, float p2, int speed, bool wait) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool MoveRel(string name, float distance, int speed, bool wait) => MoveAxisRelative(name, distance);
        public bool RPosMove(string name, float distance, float speed, bool wait) => MoveAxisRelative(name, distance);
        public bool SetLamp(string name, bool on) => SetIO(name, on);
        public bool WriteOutput(string name, bool on) => SetIO(name, on);
    }
}
