// Stand-in for the maker's DriverManager.AxesComp: the motion card's axes and IO, simulated in memory.
// Axes, IO names and arm axis sets come from config/<ModelType>/Components.json.
using DriverLibrary.Motion;
using DriverLibrary;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System;

namespace DriverManager
{
    public partial class AxesComp : global::DriverLibrary.ComponentBase
    {
        public static AxesComp CurrentInstance { get; set; }

        public List<AxisSet> AxisSets { get; set; } = new List<AxisSet>();
        public MotionCard card { get; set; } = new MotionCard();
        public float JogSpeedRatio { get; set; } = 1f;
        public bool IsSafetyOn { get; private set; }
        public bool ArmsLocked { get; private set; }
        public WorkCarrierParam WorkCarrierParam { get; set; }
        /// <summary>Name of the output that, when configured and off, means the drive power (IGBT) is cut.</summary>
        public string IgbtOutput { get; set; }
        public Dictionary<string, HXAxis> AxesComponent => Axes.ToDictionary(a => a.Name);

        public event SignalChangedEventHandler SignalChangedEvent;
        public event SignalChangedEventHandler SignalCancelEvent;

        private float Pos(string name) => FindAxis(name)?.Position ?? 0f;

        public AxisSet this[int armId] => GetAxisSet(armId);
        public AxisSet GetAxisSet(int armId) => AxisSets.FirstOrDefault(s => s.Id == armId);
        public AxisSet GetAxisByIndex(int armId) => GetAxisSet(armId);
        public AxisSet GetZAxes(int index) => GetAxisSet(index);
        public string GetArmXAxis(int armId) => GetAxisSet(armId)?.X;
        public HXAxis GetAxis(string name) => FindAxis(name);
        public HXAxis GetAxisByType(Axistype type) => Axes.FirstOrDefault(a => a.Name == type.ToString());

        public void SafetyInit(bool reset1, bool reset2) { IsSafetyOn = reset1 && reset2; }
        public void CheckBackInt() { }
        public bool IsIgbtClosed() => IgbtOutput != null && IO.TryGetValue(IgbtOutput, out bool on) && !on;
        public bool JogAxisPlus(string name) => FindAxis(name) != null;
        public void OpenArms() { ArmsLocked = false; }
        public void LockArms() { ArmsLocked = true; }
        public bool ResetAxes() { ResetAxisAlarm(); return Connected; }
        public bool ResetOverloadBit() => Connected;
        public bool ResetEMGSignalAlarm() { IsEMGStop = false; return Connected; }
        public bool SetSensorBug(string name, bool value) => SetIO(name, value);
        public string ShowErrorMessage(string key) => key;

        public bool HomeMove(params string[] names) => HomeAxes(names);
        public bool HomeMove(IEnumerable<string> names) => HomeAxes(names);
        public bool XYZHomeMove(string x, string y, string z, string p) => HomeAxes(new[] { x, y, z, p }.Where(n => !string.IsNullOrEmpty(n)));

        public bool Move(string name, float position, int speedRatio = 100, bool isAbs = true, double timeoutSeconds = 60)
            => isAbs ? MoveAxis(name, position) : MoveAxisRelative(name, position);
        /// <summary>The positional form: an absolute move; whether to wait is moot, as moves land at once.</summary>
        public bool Move(string name, float position, int speedRatio, bool wait, int timeout) => MoveAxis(name, position);
        public bool MoveAbsSingleSync(string name, float position, int speed, bool wait = true, int timeout = 60) => MoveAxis(name, position);
        public bool MoveRelSingleSync(string name, float distance, int speed, bool wait = true) => MoveAxisRelative(name, distance);
        public bool MoveRelative(string name, float distance, int speed, bool wait = true) => MoveAxisRelative(name, distance);
        public bool Pline(string name, float distance, int speed, bool wait) => MoveAxisRelative(name, distance);
        public bool MoveToXY(string xName, string yName, float x, float y, int speed, bool wait = true) => MoveAll(new[] { xName, yName }, new[] { x, y });
        public bool GoABS(string xName, string yName, float x, float y, int speed, bool wait = true) => MoveToXY(xName, yName, x, y, speed, wait);
        public bool MergeMoveToXYAsync(string xName, string yName, float x, float y) => MoveToXY(xName, yName, x, y, 100, false);
        public bool MoveToXYZ(string xName, string yName, string zName, float x, float y, float z, int speed, bool wait = true)
            => MoveAll(new[] { xName, yName, zName }, new[] { x, y, z });
        public bool MoveAbsTo(string a1, string a2, string a3, float p1, float p2, float p3, int speedRatio = 100, bool adsorbtionState = false)
            => MoveAll(new[] { a1, a2, a3 }, new[] { p1, p2, p3 });
        public bool SetMergeParam(string name, float a1, float a2, float a3, float a4, float a5, float a6) => FindAxis(name) != null;
        public bool SetVelocity(string name, float velocity) => FindAxis(name) != null;
        public bool MovePause(string name) => FindAxis(name) != null;
        public bool MoveResume(string name) => FindAxis(name) != null;

        /// <summary>All targets are checked first, so a rejected target moves no axis.</summary>
        private bool MoveAll(string[] names, float[] positions)
        {
            for (int i = 0; i < names.Length; i++)
                if (!CheckPosIsInRange(names[i], positions[i])) return false;
            for (int i = 0; i < names.Length; i++)
                if (!MoveAxis(names[i], positions[i])) return false;
            return true;
        }

        /// <summary>Takes the card's axes, IO and arm axis sets as the component manager loads them from config/&lt;ModelType&gt;/.</summary>
        public void InitAxesComp(int armId, string path, Action<object> callback, bool canPing)
        {
            if (Singleton<DriverManager.DriverLibrary.ComponentsManager>.Instance.ComponentDic.Values.OfType<AxesComp>().FirstOrDefault() is AxesComp loaded)
            { Name = loaded.Name; IgbtOutput = loaded.IgbtOutput; Axes = loaded.Axes; IO = loaded.IO; Follows = loaded.Follows; AxisSets = loaded.AxisSets; }
            Initialize();
        }
        public EngineMessage Executing(object param) => new EngineMessage { Type = DataType.StateReport, Message = "Executing" };
        public bool GrabFallBackZero() => HomeAxes(Axes.Where(a => a.Name == Axistype.AxisGrab.ToString()).Select(a => a.Name));
        public List<EngineMessage> AxisMovePlus(string axis, string direction, double distance)
        {
            bool ok = MoveAxisRelative(axis, (float)(direction == "-" ? -distance : distance));
            return new List<EngineMessage> { new EngineMessage { Type = ok ? DataType.StateReport : DataType.Exception, Message = axis, Source = direction } };
        }
    

        private bool Has(string name) => Connected && FindAxis(name) != null;

        public AxisSet ArmAxesSelector(int armId) => GetAxisSet(armId);
        public object Componet(int armId) => GetAxisSet(armId);
        public T Get<T>(int armId) where T : class => GetAxisSet(armId) as T;
        public object GetTag(int armId) => GetAxisSet(armId);
        public object GetTag(string name) => FindAxis(name);
        public object SelectedObject(string name) => FindAxis(name);
        public HXAxis Axis(string name) => FindAxis(name);
        public ArmAxes GetAxesByArmId(int armId) { var s = GetAxisSet(armId); return s == null ? null : new ArmAxes(s); }

        public bool AbsMoveAndWaitStop(string name, float position, int speed, bool wait, int timeout) => MoveAll(new[] { name }, new[] { position });
        public bool TwoAxisAbsMoveAndWaitStop(string a1, string a2, float p1, float p2, int speed, bool wait) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool MoveAbsSingleSync(string name, float position) => MoveAll(new[] { name }, new[] { position });
        public bool MoveAbsSingleSync(string a1, string a2, float p1, float p2, int speed = 100, bool wait = true) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        /// <summary>Channel Z axes driven to their tip rack depth (the channel's PickZ in config) take a tip.</summary>
        public bool MoveAbsSingleSync(IEnumerable<string> names, float[] positions, int speed = 100, bool fangXiang = true, int timeout = 60)
        {
            if (!MoveAll(names.ToArray(), positions)) return false;
            var tips = Singleton<DriverManager.DriverLibrary.ComponentsManager>.Instance.ComponentDic.Values.OfType<TipsComp>().ToList();
            foreach (var (name, i) in names.Select((n, i) => (n, i))) tips.Select(t => t.GetTip(name)).FirstOrDefault(t => t != null)?.PressTo(positions[i]);
            return true;
        }
        public bool MoveAbsDoubleSync(string a1, string a2, float p1, float p2, int speed = 100, bool wait = true) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool MoveAbs(string name, float position, int speed = 100, bool wait = true) => MoveAll(new[] { name }, new[] { position });
        public bool MoveAbs(string a1, string a2, float p1, float p2, int speed, bool wait) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool AbsMove(string name, float position, int speed, bool wait, int timeout) => MoveAll(new[] { name }, new[] { position });
        public bool AbsMoveStop(string name, float position, int speed = 100, bool onlyWaitPosStop = false) => MoveAll(new[] { name }, new[] { position });
        public bool LinearAbsMoveStop(string a1, string a2, float p1, float p2, int speed = 100, bool onlyWaitPosStop = false) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool Abs3AxisMove(string a1, string a2, string a3, float p1, float p2, float p3, int speed = 100, bool onlyWaitPosStop = false) => MoveAll(new[] { a1, a2, a3 }, new[] { p1, p2, p3 });
        public bool MoveAbsAll(string name, float position, int speed, bool wait, int timeout) => MoveAll(new[] { name }, new[] { position });
        public bool MoveAbsNoCheck(string name, float position, int speed, bool wait) => MoveAll(new[] { name }, new[] { position });
        public bool MoveAbsNoCheck(string a1, string a2, float p1, float p2, int speed, bool wait) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool MoveAbsSync(string a1, string a2, float p1, float p2, int speed, bool wait) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool MoveAbsSyncBlock(string a1, string a2, float p1, float p2, int speed, bool wait) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool MoveAbsTwoAxesSync(string a1, string a2, float p1, float p2, int speed, bool fangXiang) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool MoveMergeAbs(string a1, string a2, float p1, float p2) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool MoveToPoint(string a1, string a2, string a3, float p1, float p2, float p3, int speed, bool wait) => MoveAll(new[] { a1, a2, a3 }, new[] { p1, p2, p3 });
        public bool MoveTo(string name, float position, int speed) => MoveAll(new[] { name }, new[] { position });
        public bool MoveTo(string a1, string a2, float p1, float p2) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool MoveTo(string a1, string a2, float p1, float p2, int speed) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool D2Move(string a1, string a2, string a3, float p1, float p2, float p3, int speed) => MoveAll(new[] { a1, a2, a3 }, new[] { p1, p2, p3 });
        public bool ProcessD2Tip(string a1, string a2, float p1, float p2) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool MOA(string a1, string a2, float p1, float p2) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool M(string name, float position, int speed, bool wait) => MoveAll(new[] { name }, new[] { position });
        public bool M(string a1, string a2, float p1, float p2, int speed, bool wait) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool M(string a1, string a2, string a3, float p1, float p2, float p3, int speed, bool wait) => MoveAll(new[] { a1, a2, a3 }, new[] { p1, p2, p3 });
        public bool MoveAbsAll(string a1, string a2, float p1, float p2, int speed, bool wait) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool AbsMove(string a1, string a2, float p1, float p2, int speed, bool wait) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool AbsMoveStop(string a1, string a2, float p1, float p2, int speed = 100, bool onlyWaitPosStop = false) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool myMove(string a1, string a2, float p1, float p2) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool myMove(string a1, string a2, string a3, float p1, float p2, float p3, int speed, bool wait) => MoveAll(new[] { a1, a2, a3 }, new[] { p1, p2, p3 });
        public bool SetMove(string a1, string a2, float p1, float p2, int moveVelocity = 100, bool IsCheckSafePos = false) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });

        public bool SetMerge(string[] names) => SetMerge(names, true);
        public bool MoveStart(string name, int speed) => Has(name);
        public bool SetSpeed(string name, int speed) => Has(name);
        public bool SetMoveSpeed(string name, int speed) => Has(name);
        public bool SetJograte(string name, int speed) => Has(name);
        public bool SetCurrVelocity(string name, int speed) => Has(name);
        public bool SetPredefineVs(string name, int speed) => Has(name);
        public bool SetPtpMotionVelocity(string name, int speed) => Has(name);
        public bool SetAccAndDecRate(string name, int mode, int speed, float acc, float dec, float t1, float t2) => Has(name);
        public bool SetAxisIntpr(string name, int mode, int speed, float acc, float dec, float t1, float t2) => Has(name);
        public bool SetMergeMajorAxis(string name, int mode, int speed, float acc, float dec, float t1, float t2) => Has(name);
        public bool SetSpeedTemplate(string name, int mode, int speed, float acc, float dec, float t1, float t2) => Has(name);
        public bool SetWinding(string name, int mode, int speed, float acc, float dec, float t1, float t2) => Has(name);
        public bool WithPredefineMA(string name, int mode, int speed, float acc, float dec, float t1, float t2) => Has(name);
        public bool SetPtpSCurveAcc_Dec_Times(string name, int mode, int speed, float acc, float dec, float t1, float t2) => Has(name);
        public bool SetMoveMode(string name, AxisMoveMode mode, int speed, float acc, float dec, float t1, float t2) => Has(name);

        /// <summary>Moves land at once, so no listed axis is still moving when it is asked.</summary>
        public bool IsMoveStop(HXAxis[] axes, ref bool isMoving, int handleCount = 100, int sleepTime = 500, bool check = true)
        {
            isMoving = axes.Any(a => a != null && a.IsRun);
            return Connected && axes.All(a => a != null);
        }
    

        public bool CombZMove(string name, float position, int speed, bool wait, int timeout) => MoveAxis(name, position);
        public bool CombAxisMove(string a1, string a2, string a3, float p1, float p2, float p3, int speed, bool wait) => MoveAll(new[] { a1, a2, a3 }, new[] { p1, p2, p3 });
        /// <summary>True when every named input reads the given state.</summary>
        public bool ResponseSG(string[] names, bool state) => names.All(n => GetIO(n, out bool v) && v == state);
        /// <summary>Writes a digital output: any value other than 0 switches it on.</summary>
        public bool DO(string name, int value, bool wait) => SetIO(name, value != 0);
        public bool MoveAxisAbsoluteDecelerate(string name, float position, int speed, bool wait, int timeout) => MoveAxis(name, position);
        public bool SliderYMoveToAbsoluteLocation(string slider, string y, float ps, float py, int speed, bool wait) => MoveAll(new[] { slider, y }, new[] { ps, py });
        public bool RMove(string name, float distance, int timeout, bool wait) => MoveAxisRelative(name, distance);
        public bool axisMoveRelative(string name, float distance, int speed, bool wait) => MoveAxisRelative(name, distance);
        public bool SetVelocity(string name, float speed, float acceleration, float deceleration) => FindAxis(name) != null;
        public bool MoveToXYAsync(string xName, string yName, float x, float y, int timeout) => MoveToXY(xName, yName, x, y, 100, false);
        /// <summary>Shakes the shaker axis in place for the given time: it must exist and not be in alarm.</summary>
        public bool MoveShaker2(string name, float speed, float duration) => FindAxis(name) is var a && a != null && !a.IsAlarm && Connected;
        // Aspirate/Dispense moves: an absolute single-axis move, a relative one, and X/Y together.
        public bool MoveSRelatively(string name, float position, int speed, bool wait, int timeout) => MoveAxis(name, position);
        public bool MoveRelatively(string name, float distance, int speed, bool wait) => MoveAxisRelative(name, distance);
        public bool MoveXOZAxis(string xName, string yName, float x, float y, int speed, bool wait) => MoveToXY(xName, yName, x, y, speed, wait);
    

        /// <summary>The arms by 1-based position; position 0 or past the end gives null.</summary>
        public class ArmTable
        {
            private readonly List<AxisSet> sets;
            public ArmTable(List<AxisSet> sets) { this.sets = sets; }
            public AxisSet this[int position] => position >= 1 && position <= sets.Count ? sets[position - 1] : null;
        }

        /// <summary>Code of the last refused move: 0 none, 1 unknown axis, 2 target out of range.</summary>
        public int ReturnCode { get; private set; }
        public ArmTable AxisSetList => new ArmTable(AxisSets);
        public ArmTable AxesCollections => new ArmTable(AxisSets);

        private bool Checked(string[] names, float[] targets)
        {
            for (int i = 0; i < names.Length; i++)
            {
                if (FindAxis(names[i]) == null) { ReturnCode = 1; return false; }
                if (!CheckPosIsInRange(names[i], targets[i])) { ReturnCode = 2; return false; }
            }
            for (int i = 0; i < names.Length; i++) MoveAxis(names[i], targets[i]);
            ReturnCode = 0;
            return true;
        }
        private bool Rel(string name, float distance) => FindAxis(name) != null && Checked(new[] { name }, new[] { FindAxis(name).Position + distance });
        private void Must(bool ok, string what) { if (!ok) throw new InvalidOperationException("MoveFail " + what); }
        /// <summary>The Y axis paired with the named X axis (or the X paired with a named Y).</summary>
        private (string x, string y) Pair(string axisName)
        {
            var set = AxisSets.FirstOrDefault(s => s.X == axisName || s.Roles.ContainsValue(axisName)) ?? AxisSets.FirstOrDefault();
            if (set != null && axisName == set.Y) return (set.X, set.Y);
            return (axisName, set?.Y);
        }

        public bool MoveAxis(string name, float position, int speed, bool wait = true, int timeout = 60) => Checked(new[] { name }, new[] { position });
        public bool MoveAxisReturn(string name, float distance, int speed, bool wait) => Rel(name, distance);
        public bool RelativeMove(string name, float distance, int speed, bool wait) => Rel(name, distance);
        public bool MoveAxisTogether(string x, string y, float px, float py, int speed, bool wait) => Checked(new[] { x, y }, new[] { px, py });
        public bool MoveXY(string x, string y, float px, float py, int speed, bool wait) => Checked(new[] { x, y }, new[] { px, py });
        public bool MoveSync(string name, float position, int speed, MoveMode mode, bool a, bool wait, int timeout)
        {
            float from = FindAxis(name)?.Position ?? 0;
            bool ok = mode == MoveMode.ABSOLUTE ? Checked(new[] { name }, new[] { position }) : Rel(name, position);
            if (ok) TipsComp.CurrentInstance?.OnArmZMoved(name, from, FindAxis(name).Position);
            return ok;
        }
        public bool MoveSync(string x, string y, string z, float px, float py, float pz, int speed, MoveMode mode, bool a, bool wait, int timeout)
            => mode == MoveMode.ABSOLUTE ? Checked(new[] { x, y, z }, new[] { px, py, pz })
               : FindAxis(x) != null && FindAxis(y) != null && FindAxis(z) != null && Checked(new[] { x, y, z }, new[] { FindAxis(x).Position + px, FindAxis(y).Position + py, FindAxis(z).Position + pz });
        public bool SoftMove(string name, float position, int speed, bool wait, int timeout = 60) => Checked(new[] { name }, new[] { position });
        public bool SoftMove(string x, string y, string z, float px, float py, float pz, int speed, bool wait) => Checked(new[] { x, y, z }, new[] { px, py, pz });

        public void MoveToWellZAndWaitArrive(float position, float speed, string zAxis) => Must(Checked(new[] { zAxis }, new[] { position }), zAxis);
        public void MoveToZAndWaitArrive(string zAxis, float position, float speed) => Must(Checked(new[] { zAxis }, new[] { position }), zAxis);
        public void MoveToWellZBy(float distance, float speed, string zAxis) => Must(Rel(zAxis, distance), zAxis);
        /// <summary>Moves the named X axis (or Y axis) and its arm's partner; Y comes first in the arguments.</summary>
        public void MoveToXYAndWaitArrive(double y, double x, float ySpeed, float xSpeed, string axisName)
        {
            var (xName, yName) = Pair(axisName);
            Must(Checked(new[] { xName, yName }, new[] { (float)x, (float)y }), xName + "/" + yName);
        }
        public void MoveToXYZAndWaitArrive(string zAxis, double y, double x, float z, float speed, string axisName)
        {
            var (xName, yName) = Pair(axisName);
            Must(Checked(new[] { xName, yName, zAxis }, new[] { (float)x, (float)y, z }), xName + "/" + yName + "/" + zAxis);
        }

        public List<HXAxis> GetAxesBy(IEnumerable<string> names) => names.Select(FindAxis).Where(a => a != null).ToList();
        public List<HXAxis> GetAxesByMode(string mode) => Axes.Where(a => a.Mode == mode).ToList();
        public List<HXAxis> GetAxesByModeAndHomed(string mode) => Axes.Where(a => a.Mode == mode && a.IsHomed).ToList();
        public HXAxis GetAxisOrNull(string name) => FindAxis(name);

        /// <summary>Stops every axis; the buffered commands are dropped.</summary>
        public bool Interrupt(int level, bool clear, int timeout) => StopMoveAll();
        public bool IsEnabled() => Connected;
        /// <summary>Commands are not buffered here, so there is nothing to wait for.</summary>
        public void SynchronizeSleep(int milliseconds) { }
        public bool SetBOOLValue(string name, bool value) => SetIO(name, value);
        public bool SetOutPut(string name, bool value) => SetIO(name, value);
            // The Lite200 machine's motion calls (same checks as above).
        public int CurrentMoveArmID { get; set; }
        public object CurrentActionType { get; set; }
        public int SelectedArm { get; private set; }
        public int ArmPosition { get; private set; }
        public bool IsInitializeDone => Connected;
        public List<AxisSet> AxesSets => AxisSets;
        public ArmTable Arms => new ArmTable(AxisSets);
        public AxisSet GetAxisSetByIndex(int position) => new ArmTable(AxisSets)[position];
        public HXAxis FindAxisByName(string name) => FindAxis(name);
        public bool AxesMove(string name, float position, int speed, bool wait = true, int timeout = 60) => Checked(new[] { name }, new[] { position });
        public bool AxesMove(string x, string y, float px, float py, int speed, bool wait = true) => Checked(new[] { x, y }, new[] { px, py });
        public bool AxesMoveRelative(string name, float distance, int speed, bool wait = true) => Rel(name, distance);
        public bool DetSingleAxisTargetPos(string name, float position, int speed, bool wait = true, int timeout = 60) => Checked(new[] { name }, new[] { position });
        public bool DetSingleAxisRelPos(string name, float distance, int speed, bool wait = true) => Rel(name, distance);
        public bool MoveAxisRelativeAndWait(string name, float distance, int speed, bool wait = true) => Rel(name, distance);
        public bool MoveToPosValue(string name, float position, int speed, bool wait = true, int timeout = 60) => Checked(new[] { name }, new[] { position });
        public bool MoveToPosValue(string x, string y, float px, float py, int speed, bool wait = true, int timeout = 60) => Checked(new[] { x, y }, new[] { px, py });
        public bool SetMoveAxesAbsPos(string x, string y, float px, float py, int speed, bool wait = true) => Checked(new[] { x, y }, new[] { px, py });
        public void SelectArm(int position) => SelectedArm = position;
        public void SetArmPos(int position) => ArmPosition = position;
        public void LockArm(int position) { SelectedArm = position; LockArms(); }
        public void ResetAxisErrorInfo(int armId) { var set = GetAxisSet(armId); foreach (var a in Axes.Where(a => set != null && (a.Name == set.X || a.Name == set.Y || a.Name == set.Z))) a.IsAlarm = false; }
        public void ResetTipAxisErrorInfo(int position) => ResetAxisAlarm();
        public bool SetPortOutValue(string name, bool value) => SetIO(name, value);
        public bool WriteOutputBit(string name, bool value) => SetIO(name, value);
    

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
        /// <summary>The arm's travel (X) axis.</summary>
        public string GetArmAxisName(int armId) => GetAxisSet(armId)?.X;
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
    

        public bool Enable => Connected;
        /// <summary>Writes a line to the card's log.</summary>
        public void Log(string message) => System.Diagnostics.Trace.WriteLine(message);
        public bool IsConnect => Connected;
        /// <summary>Writes a named output; fails for a name the config does not list.</summary>
        public bool WriteIOBit(string name, bool value) => SetIO(name, value);
        public bool SetDigitalValue(string name, bool value) => SetIO(name, value);
        /// <summary>Starts an absolute move of one axis (it lands at once).</summary>
        public bool AbsMove(string name, float position, int speed) => MoveAxis(name, position);
        public AxisSet GetAxes(int armId) => GetAxisSet(armId);
        public bool Stop() => StopMoveAll();
        /// <summary>Offsets are not simulated: nothing to reset.</summary>
        public void ResetOffset() { }
        public void ClearAbortFlag() { }
        public bool MoveOne(string name, float position, int speedRatio, bool wait = true, int timeout = 60) => MoveAxis(name, position);
        public bool MoveTwo(string name1, string name2, float position1, float position2, int speedRatio, bool wait = true)
            => MoveToXY(name1, name2, position1, position2, speedRatio, wait);
        /// <summary>Moves land at once: the axis has stopped; a position outside its range marks a position error.</summary>
        public bool IsMoveStopOne(string name, ref bool isPositionError, int timeout, int delay, bool check)
        {
            var axis = FindAxis(name);
            if (axis == null) return false;
            isPositionError = axis.Position < axis.MinPos || axis.Position > axis.MaxPos;
            return true;
        }
        public object GetCompItem(string name) => FindAxis(name);
        public object GetCompItem(int armId) => GetAxisSet(armId);
        public bool SimpleMove(string name, float position, int speed, bool wait, int timeout) => MoveAxis(name, position);
        public bool MoveXYZ(string xName, string yName, float x, float y, int speed, bool wait) => MoveToXY(xName, yName, x, y, speed, wait);
    

        public bool Enabled => Connected;
        public bool isConnected => Connected;
        /// <summary>The slider-crank mode last set per axis name.</summary>
        public Dictionary<string, string> AxisModels { get; } = new Dictionary<string, string>();

        public AxisSet GetTray(int armId) => GetAxisSet(armId);
        public bool HomeMoveAll() => HomeAll();
        public bool MoveReal(string name, float distance, int speed, bool wait) => MoveAxisRelative(name, distance);
        public bool MoveThreeAbs(string xName, string yName, float x, float y, int speed, bool wait) => MoveToXY(xName, yName, x, y, speed, wait);
        public bool MoveXYTo(string xName, string yName, float x, float y, int speed, bool wait) => MoveToXY(xName, yName, x, y, speed, wait);
        public bool SetModel(int[] ids, string model, int mode, TimeSpan timeout, string[] names)
        {
            if (!Connected || names == null) return false;
            foreach (var n in names) { if (FindAxis(n) == null) return false; }
            foreach (var n in names) AxisModels[n] = model;
            return true;
        }
        public bool SetOutput(string name, bool value) => SetIO(name, value);
        public bool SetPort(string name, bool value) => SetIO(name, value);
        /// <summary>The axis set with the given name.</summary>
        public AxisSet GetAxisSet(string name) => AxisSets.Find(s => s.Name == name);
        public bool Move(string xName, string yName, float x, float y, int speed, bool wait) => MoveToXY(xName, yName, x, y, speed, wait);
    

        public bool IO_Do(string name, bool value) => SetIO(name, value);
        /// <summary>The arm with this axis set id, or null when the config has none.</summary>
        public RobotArm Robot(int id) { var set = GetAxisSet(id); return set == null ? null : new RobotArm { Set = set }; }
        public void RobotReset() => ResetAxisAlarm();
        public bool MoveAbsSingleAsync(string name, float position, int speed) => MoveAxis(name, position);
        public bool MoveAbsSCurve(string name, float position, int speed, bool wait, int timeout) => MoveAll(new[] { name }, new[] { position });
        public bool MoveAbsSCurve(string name1, string name2, float position1, float position2, int speed, bool wait) => MoveAll(new[] { name1, name2 }, new[] { position1, position2 });
        public bool ResetAxisZ(string name, float position, int speed, bool wait, int timeout) => MoveAll(new[] { name }, new[] { position });
        public bool MoveAbsAxis(string name, float position, int speed, bool wait, int timeout) => MoveAll(new[] { name }, new[] { position });
        public bool MoveAbsAxis(string name1, string name2, float position1, float position2, int speed, bool wait) => MoveAll(new[] { name1, name2 }, new[] { position1, position2 });
        public void HomeAxesInit() { foreach (var a in Axes) a.IsHomed = false; }
        public void ReleaseHomeMove() { }
        /// <summary>Switches a named output (FFU, floodlight).</summary>
        public bool SetEnabled(string output, bool on) => SetIO(output, on);
        public bool IoWrite(string output, bool on) => SetIO(output, on);
        /// <summary>The arm whose axes the following moves address.</summary>
        public int CurrentArmId { get; private set; } = 1;
        public void SwitchAxisSet(int armId) { CurrentArmId = armId; }
        /// <summary>The axis set with this id, as the card reports it.</summary>
        public object GetInfo(int id) => GetAxisSet(id);
        /// <summary>Clears the axes' homed state before a homing run.</summary>
        public void Init() { foreach (var a in Axes) a.IsHomed = false; }
        public Terminal terminal => new Terminal(this);
        /// <summary>Switches the sterilizing lamp output (IO "Sterilize" in config).</summary>
        public bool SetSterilize(bool on) => SetIO("Sterilize", on);
    

        public System.Collections.Generic.List<AxisSet> ArmSets => AxisSets;
        /// <summary>The first arm's channels (the arm the single-head jobs drive).</summary>
        public string[] Tips => AxisSets.FirstOrDefault()?.Tips ?? new string[0];
        public string[] AxisChoiceChannelS => AxisSets.FirstOrDefault()?.AxisChoiceChannelS ?? new string[0];
        public string[] AxisChoiceChannelU => AxisSets.FirstOrDefault()?.AxisChoiceChannelU ?? new string[0];

        public AxisSet GetAxisSetBySN(int armId) => GetAxisSet(armId);
        public AxisSet GetAxisSetById(int armId) => GetAxisSet(armId);
        public HXAxis GetAxisById(string name) => FindAxis(name);

        public bool MoveAbs(string name, float position, int speed, bool wait, int runningTimeout) => MoveAll(new[] { name }, new[] { position });
        public bool AxisPosMove(string name, float position, int speed, bool wait, int timeout) => MoveAll(new[] { name }, new[] { position });
        public bool MoveAxisAbs(string name, float position, int speed, bool wait, int timeout) => MoveAll(new[] { name }, new[] { position });
        public bool SinglyCoordinateMove(string name, float position, int speed, bool wait) => MoveAll(new[] { name }, new[] { position });

        public bool AxisXYMove(string x, string y, float px, float py, int speed, bool wait) => MoveAll(new[] { x, y }, new[] { px, py });
        public bool MoveAxisAbsXY(string x, string y, float px, float py, int speed, bool wait) => MoveAll(new[] { x, y }, new[] { px, py });
        public bool MoveAbsSXY(string x, string y, float px, float py, int speed, bool wait) => MoveAll(new[] { x, y }, new[] { px, py });
        public bool MoveAbsParallel(string x, string y, float px, float py, int speed, bool wait) => MoveAll(new[] { x, y }, new[] { px, py });
        public bool MoveAbsChanMultiSync(string x, string y, float px, float py, int speed, bool wait) => MoveAll(new[] { x, y }, new[] { px, py });
        public bool MoveZsynMove(string x, string y, float px, float py, int speed) => MoveAll(new[] { x, y }, new[] { px, py });
        public bool ImmediateMovexyz(string x, string y, float px, float py, int speed) => MoveAll(new[] { x, y }, new[] { px, py });

        public bool OneStepAction(string name, float distance, int speed, bool wait) => MoveAxisRelative(name, distance);
        public bool MoveDelta(string name, float distance, int speed, bool wait) => MoveAxisRelative(name, distance);
        public bool MoveAxisRel(string name, float distance, float speed, bool wait) => MoveAxisRelative(name, distance);
        public bool MoveRelativeSingleSync(string name, float distance, int speed, bool wait) => MoveAxisRelative(name, distance);

        /// <summary>
        /// Tip-seat search: each channel Z goes down through the two approach levels to its seat and then
        /// back to its stop height, the arm standing at X/Y. Every level is range-checked first.
        /// </summary>
        public bool MoveASynmoveSync(string x, string y, string[] zs, float[] approach, float[] approach2, float[] seat, float[] stop, int[] speeds, Point3D[] offsets)
        {
            foreach (float[] level in new[] { approach, approach2, seat, stop })
                for (int i = 0; i < zs.Length; i++)
                    if (i >= level.Length || !CheckPosIsInRange(zs[i], level[i])) return false;
            return FindAxis(x) != null && FindAxis(y) != null && MoveAll(zs, seat) && MoveAll(zs, stop);
        }

        /// <summary>Switches a channel's gripper output; the output must be listed in the card's IO.</summary>
        public bool GripABDeviceIoCtrlS(string channel, string output, bool on, CancellationToken token)
            => !token.IsCancellationRequested && SetIO(output, on);

        /// <summary>Where channel <paramref name="channel"/> stands when channel 1 is at <paramref name="point"/>, channels <paramref name="gap"/> apart on Y.</summary>
        public Point3D GetCorrectedChannelPos(int channel, Point3D point, float gap) => new Point3D(point.X, point.Y + (channel - 1) * gap, point.Z, point.R);
    
    

        public global::DriverLibrary.AxisSet GetAxisSetIndex(int index) => GetAxisSet(index);
    

        public bool DrivesEnabled { get; private set; } = true;
        public bool EnableDrive(bool enable) { DrivesEnabled = enable; return Connected; }
        public AxisSet FindAxisSet(int armId) => GetAxisSet(armId);
        public bool AxisMove(string name, float position, int speed, bool wait, int timeout) => MoveAxis(name, position);
        public bool AxisMove(string x, string y, string z, float xPos, float yPos, float zPos, int speed, bool wait) =>
            MoveAll(new[] { x, y, z }, new[] { xPos, yPos, zPos });
        /// <summary>Switches the named output (FFU, lamps).</summary>
        public bool SetParameterValue(string name, bool value) => SetIO(name, value);
        /// <summary>The axis set of a motion id (an arm id).</summary>
        public object GetAxisItemByMotionID(int id) => GetAxisSet(id);
        public bool AbsoluteMove(string name, float position, int speed, bool wait, int timeout) => MoveAxis(name, position);
        public bool AbsoluteMove(string y, string z, float yPos, float zPos, int speed, bool wait) => MoveAll(new[] { y, z }, new[] { yPos, zPos });
        public bool SetIOOut(string name, bool value) => SetIO(name, value);
        public bool IsMoveStatus() => Axes.Any(a => a.IsRun);
        /// <summary>The names of the axes in alarm.</summary>
        public string GetAlarmInfo() => string.Join(",", Axes.Where(a => a.IsAlarm).Select(a => a.Name));
        public bool MoveLinear(string x, string y, float xPos, float yPos, int speed, bool wait) => MoveToXY(x, y, xPos, yPos, speed, wait);
    

        public string ConfigName => Name;
        public bool isinitialize => Connected;
        public List<AxisSet> Sets => AxisSets;
        /// <summary>The arms addressed from 1 (their position in the config); [0] holds no arm.</summary>
        public AxisSet[] ArmsAll => new AxisSet[] { null }.Concat(AxisSets).ToArray();
        public AxisSet[] ArmighandsAxesSets => ArmsAll;
        public AxisSet GetSet(int index) => ArmsAll.ElementAtOrDefault(index);
        public object GetAxesByID(int armId) => GetAxisSet(armId);
        public void ClearAxesErrors() => ResetAxisAlarm();
        public void OpenAllAxes() { }
        public bool SetAxesDO(string name, bool value) => SetIO(name, value);
        public bool MoveAbsNoWait(string name, float position, int speed, bool wait, int timeout) => Checked(new[] { name }, new[] { position });
        public bool MoveAbsXYNoWait(string x, string y, float px, float py, int speed, bool wait) => Checked(new[] { x, y }, new[] { px, py });
        public bool MoveAbsMultiAxis(string a1, string a2, float p1, float p2, int speed, bool wait) => Checked(new[] { a1, a2 }, new[] { p1, p2 });
        public bool MoveAbsByAxisName(string name, float position, int speed, bool wait, int timeout) => Checked(new[] { name }, new[] { position });
        public bool MoveAxisTo(string name, float position, int speed, bool wait, int timeout) => Checked(new[] { name }, new[] { position });
        public bool MoveAxesPosNoAliveCheck(string name, float position, int speed, bool wait, int timeout) => Checked(new[] { name }, new[] { position });
        public bool GoToAbsolutePosition(string name, float position, int speed, bool wait, int timeout) => Checked(new[] { name }, new[] { position });
        /// <summary>Moves the named axis (an arm is named by its head axis).</summary>
        public bool MoveAbsY(string name, float position, int speed, bool wait) => Checked(new[] { name }, new[] { position });
    
    

        public bool MoveTo_XY(string xName, string yName, float x, float y, int speed, bool wait) => MoveAll(new[] { xName, yName }, new[] { x, y });
        public HXAxis GetAxisById(int id) => Axes.FirstOrDefault(a => a.Id == id);
        /// <summary>The name of the first axis (AxisIDs) of the set with that Id.</summary>
        public string GetAxisName(int setId) => GetAxisSet(setId) is AxisSet s && s.AxisIDs.Length > 0 ? GetAxisById(s.AxisIDs[0])?.Name : null;
        public bool ChangeDO(string name, bool value) => SetDO(name, value);
        public object Find(string name) => FindAxis(name);
        public bool Home() => HomeAll();
        /// <summary>Closes the vacuum valves (there are none in memory to hold open).</summary>
        public bool ValveOff() => Connected;
        public AxisSet GetAxisSetByName(string name) => GetAxisSet(name);
        /// <summary>The gantry axis of that kind (each is named as its kind).</summary>
        public XAxis GetAxesByType(Definition.AxisType type) => FindAxis(type.ToString()) is HXAxis axis ? new XAxis(axis) : null;
        public bool SetXSPos(string a1, string a2, float p1, float p2, int speed, bool wait) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool IsInitialized() => Connected;
        public string GetInitInfo() => Name + ":" + (Connected ? "Connected" : "Disconnected");
        /// <summary>Shakes the axis for the time: it swings about its position and comes back to it.</summary>
        public bool Shake(string name, float speed, float time) => Connected && !IsEMGStop && FindAxis(name) is HXAxis axis && !axis.IsAlarm;
        public bool SingleMove(string name, float position, int speed, bool wait, int timeout) => MoveAll(new[] { name }, new[] { position });
        public bool LineMove(string x, string y, float px, float py, int speed, bool wait) => MoveAll(new[] { x, y }, new[] { px, py });
        /// <summary>Sets an axis' speed: the axis must exist and the speed be a number not below zero.</summary>
        public bool SetAxisSpeed(string name, float speed, float acc, float dec) => FindAxis(name) != null && speed >= 0f;
        public bool MoveXY(string x, string y, float px, float py, int speed) => MoveAll(new[] { x, y }, new[] { px, py });
        public bool SetSpeed(string name, float speed, float acc, float dec) => FindAxis(name) != null && speed >= 0f;

        /// <summary>The liquid-adding arm by its number (1-based): the n-th axis set with pumps.</summary>
        public AxisSet GetPump(int armNo) => armNo >= 1 ? AxisSets.Where(s => s.Pumps.Length > 0).ElementAtOrDefault(armNo - 1) : null;

        /// <summary>
        /// Runs the named pumps of the arm with that Id, each by its amount: every name must be one of
        /// the arm's pumps, and each pump axis advances by its amount within its range.
        /// </summary>
        public bool MovePump(IEnumerable<string> names, float[] amounts, int armId)
        {
            AxisSet arm = GetAxisSet(armId);
            string[] list = names.ToArray();
            if (!Connected || IsEMGStop || arm == null || list.Length != amounts.Length || list.Any(n => !arm.Pumps.Contains(n))) return false;
            for (int i = 0; i < list.Length; i++)
                if (!MoveAxisRelative(list[i], amounts[i])) return false;
            return true;
        }
    

        public bool StartMoveAbs(string name, float position, int speed) => Move(name, position, speed);
        public bool MoveRel(string name, float distance, float speed, bool wait) => MoveAxisRelative(name, distance);
        public bool MoveAbs(string name, float position, float speed, bool wait, int runningTimeout) => MoveAll(new[] { name }, new[] { position });
        public bool MoveAbs(string a1, string a2, float p1, float p2, float speed, bool wait) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public object GetSingleAxesInfo(int id) => GetAxisSet(id);
        public object GetSingleAxesInfo(string name) => FindAxis(name);
    

        public bool AbsoluteMove(string name, double position, int speed, bool wait, int timeout) => MoveAxis(name, (float)position);
        /// <summary>The multi-axis (interpolated) side of the card: the same axes.</summary>
        public AxesComp MultiAxesComp => this;
        public bool AbsoluteMove(string x, string y, string z, float px, float py, float pz, int speed, bool wait) => MoveAll(new[] { x, y, z }, new[] { px, py, pz });
        public bool LineAbsoluteMove(string x, string y, string z, float px, float py, float pz, int speed, bool wait) => MoveAll(new[] { x, y, z }, new[] { px, py, pz });
        /// <summary>The arm at a 1-based position of the arm list (null when there is none).</summary>
        public AxisSet GetAxesSetByArmIndex(int index) => AxisSetList[index];
        public bool MoveAbsoulte(string name, float position, int speed, bool wait) => MoveAxis(name, position);
        public bool MoveAbsoulte(string a1, string a2, float p1, float p2, int speed, bool wait) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool MoveAbsoulte(string a1, string a2, string a3, float p1, float p2, float p3, int speed, bool wait) => MoveAll(new[] { a1, a2, a3 }, new[] { p1, p2, p3 });
        /// <summary>Contour (merged) moves: the preparation names the major axis; each step lands at once.</summary>
        public bool ContourInterpolationPrepareStep(string name, int mode, int speed, float acc, int dec, float t1, float t2) => Has(name);
        public bool ContourInterpolationMove(string xName, string yName, float x, float y) => MoveAll(new[] { xName, yName }, new[] { x, y });
        public bool SetMove(string name, int speed) => Has(name);
        /// <summary>An arm by its name (for example Arm1Tips).</summary>
        public AxisSet AxisSet(string name) => AxisSets.FirstOrDefault(s => s.name == name);
        public bool AbsMov(string name, float position, int speed, bool wait, int timeout) => MoveAxis(name, position);
        public bool AbsMov(string a1, string a2, float p1, float p2, int speed, bool wait) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool RelMov(string name, float distance, int speed, bool wait) => MoveAxisRelative(name, distance);
        public AxisSet GetArm(int index) => AxisSetList[index];
        public bool MoveAbsZ(string name, float position, int speed, bool wait) => MoveAxis(name, position);
        public bool MoveAbsA(string name, float position, int speed, bool wait) => MoveAxis(name, position);
        public bool MoveRelSync(System.Collections.Generic.List<string> names, System.Collections.Generic.List<float> distances, int speed)
            => names.Count == distances.Count && MoveAll(names.ToArray(), names.Select((n, i) => (FindAxis(n)?.Position ?? 0f) + distances[i]).ToArray());
        /// <summary>Absolute moves of several axes; answers (code, done): 0 when done.</summary>
        public (int, bool) MoveMultiAbs(System.Collections.Generic.List<(string axisName, float value)> targets, int speed)
        {
            bool done = MoveAll(targets.Select(t => t.axisName).ToArray(), targets.Select(t => t.value).ToArray());
            return (done ? 0 : ReturnCode, done);
        }
    

        public List<global::DriverLibrary.ArmAxes> RootArray
            => new global::DriverLibrary.ArmAxes[] { null }.Concat(AxisSets.Select(s => new global::DriverLibrary.ArmAxes(s))).ToList();
    

        public global::DriverLibrary.AxisSet GetSC(int armId) => GetAxisSet(armId);
        /// <summary>Moves land at once: true when none of the axes is still running; isAlarm when one is in alarm.</summary>
        public bool IsMoveStop(global::DriverLibrary.HXAxis[] axes, out bool isAlarm, int millSecond)
        {
            isAlarm = axes.Any(a => a == null || a.IsAlarm);
            return axes.All(a => a != null && !a.IsRun);
        }
        public object FetchDevice(string name) => FindAxis(name);
        public global::DriverLibrary.AxisSet ArmXYAxisSetInfo(int armId) => GetAxisSet(armId);
        public object AxesSet(int armId) => GetAxisSet(armId);
        public bool MoveAbsZ(string name, float position, int speed, bool wait, int timeout) => MoveAxis(name, position);
        public object GetAxisReal(string name) => FindAxis(name);
        /// <summary>The card's component at that place (0-based) in its list of axis sets (config order).</summary>
        public object GetComponent(int index) => AxisSets.ElementAtOrDefault(index);
        public bool MoveAbsToWantedPosition(string name, float position, int speed, bool wait, int timeout) => MoveAxis(name, position);
        /// <summary>Two axes (Z, Y) to their targets; neither moves when one target is out of range.</summary>
        public bool MoveAbsToTarget(string z, string y, float zPos, float yPos, int speed, bool wait)
            => CheckPosIsInRange(z, zPos) && CheckPosIsInRange(y, yPos) && MoveAxis(z, zPos) && MoveAxis(y, yPos);
        /// <summary>Each axis to its target (a missing target is 0); stops when the token is cancelled.</summary>
        public bool MoveAbsAll(float[] positions, System.Collections.Generic.IEnumerable<global::DriverLibrary.HXAxis> axes, System.Threading.CancellationToken movingInterruptSignal = default)
        {
            int i = 0;
            foreach (var a in axes)
            {
                if (movingInterruptSignal.IsCancellationRequested || !MoveAxis(a.Name, i < positions.Length ? positions[i] : 0f)) return false;
                i++;
            }
            return true;
        }
        /// <summary>An axis by name, else an arm by its component name "XYZ" + arm id.</summary>
        public object GetComponent(string name) => (object)FindAxis(name) ?? AxisSets.FirstOrDefault(s => "XYZ" + s.Id == name);
        public bool AsyncMoveAbs(string name, float position, int speed) => MoveAxis(name, position);
        public bool SyncMoveAbs(string name, float position, int speed, bool wait, int timeout) => MoveAxis(name, position);
        /// <summary>X and Y to their targets; neither moves when one target is out of range.</summary>
        public bool SyncMoveAbsXY(string x, string y, float px, float py, int speed, bool wait)
            => CheckPosIsInRange(x, px) && CheckPosIsInRange(y, py) && MoveAxis(x, px) && MoveAxis(y, py);
    
    

        public bool AxisMoveAbs(string name, float position, int speed) => AbsMove(name, position, speed, true, 60);
    
    }

    // The Lite machine's motion calls. Every move checks that its axes exist and that the targets are
    // inside their ranges before any axis moves, then lands at once; speeds and timeouts are not used.

}

namespace DriverManager
{
    public partial class AxesComp
    {
        public bool MoveAbsEx(string name, float position, int speed, bool wait, int timeout) => MoveAbs(name, position, speed, wait, timeout);
    }
}

namespace DriverManager
{
    public partial class AxesComp
    {
        public object FindChannel(string name) => FindAxis(name);
    }
}

namespace DriverManager
{
    public partial class AxesComp
    {
        public bool MoveAbsOne(string name, float position, int speed, bool wait, int timeout) => MoveAbs(name, position, speed, wait, timeout);
    }
}

namespace DriverManager
{
    public partial class AxesComp
    {
        public bool xyMoveAbs(string x, string y, float px, float py, int speed, bool wait) => MoveAbsXY(x, y, px, py, speed, wait);
        public object GetItem(string name) => FindAxis(name);
        /// <summary>The arm's axis set by its id.</summary>
        public object GetItemByIndex(int index) => GetAxisSet(index);
    }
}

namespace DriverManager
{
    public partial class AxesComp
    {
        public global::DriverLibrary.AxisSet GetAxisSetByArmId(int armId) => GetAxisSet(armId);
    }
}

namespace DriverManager
{
    public partial class AxesComp
    {
        public global::DriverLibrary.AxisSet GetItem(int armId) => GetAxisSet(armId);
        public global::DriverLibrary.HXAxis FirstAxis(string name) => FindAxis(name);
        /// <summary>Moves when every target is inside its axis' range; false otherwise.</summary>
        public bool TryMoveAbsZ(string name, float position, int speed, bool wait, int timeout) => MoveAbs(name, position, speed, wait, timeout);
        public bool TryMoveAbsXYZ(string x, string y, float px, float py, int speed, bool wait) => MoveAbsXY(x, y, px, py, speed, wait);
        /// <summary>Watches the grippers' air pressure until the token ends; the pressure is not simulated.</summary>
        public void CheckAxisGrippersAirPressure(System.Threading.CancellationToken token, string message) => token.WaitHandle.WaitOne();
    }
}

namespace DriverManager
{
    public partial class AxesComp
    {
        public global::DriverLibrary.AxisSet GetValue(int armId) => GetAxisSet(armId);
        public object GetValue(string name) => FindAxis(name);
        public bool MoveAbsZxy(string x, string x2, float px, float px2, int speed, bool wait) => MoveAbsXY(x, x2, px, px2, speed, wait);
    }
}

namespace DriverManager
{
    public partial class AxesComp
    {
        public global::DriverLibrary.HXAxis GetHXAxis(string name) => FindAxis(name);
        public bool Move2D(string x, string y, float px, float py, int speed, bool wait) => MoveAbsXY(x, y, px, py, speed, wait);
    }
}
