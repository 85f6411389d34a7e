// Stand-in for the maker's DriverManager.GrippersComp: the grippers (open/closed/holding) and their axes,
// simulated in memory from config/<ModelType>/Components.json.
using DriverLibrary;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace DriverManager
{
    public partial class GrippersComp : global::DriverLibrary.ComponentBase
    {
        public static GrippersComp CurrentInstance { get; set; }

        public List<HXGripper> Grippers { get; set; } = new List<HXGripper>();
        public HXGripper gripper => Grippers.FirstOrDefault() ?? (Grippers.Count == 0 ? AddDefault() : null);
        public HXGripper Gripper => gripper;
        public bool PneumaticOn { get; private set; } = true;

        private HXGripper AddDefault() { var g = new HXGripper { Name = Name }; Grippers.Add(g); return g; }

        public List<HXGripper> GetList() => Grippers;
        public HXGripper GetGripper(int index) => index >= 1 && index <= Grippers.Count ? Grippers[index - 1] : null;
        /// <summary>A gripper by its name, its jaw axis, or the arm Z axis it rides on (config axesDisplacement "Z").</summary>
        public HXGripper GetGripper(string name) => Grippers.FirstOrDefault(g => g.Name == name || g.AxisName == name || g.axesDisplacement.TryGetValue("Z", out string z) && z == name);
        public HXGripper GetGripperByType(string type) => GetGripper(type);
        public HXGripper GetGripperByAxisName(string axisName) => Grippers.FirstOrDefault(g => g.AxisName == axisName);
        public object GetAxis(string name) => (object)GetGripper(name) ?? FindAxis(name);

        /// <summary>Closes to position; a gripper closed above its empty position holds something.</summary>
        public bool Grip(string name, float position, int speed, float torque, int timeout)
        {
            var g = GetGripper(name);
            if (g == null || !Connected || IsEMGStop) return false;
            if (g.AxisName != null && !MoveAxis(g.AxisName, position)) return false;
            g.Position = position;
            g.IsOpen = false;
            g.IsHolding = position > g.MoveRange[0];
            return true;
        }
        public bool MoveGripper(string name, float position, int speed, int acc, int timeout) => MoveJaw(GetGripper(name), position);
        public bool Move(string name, float position, int speedRatio = 100, float index = 0, double timeoutSeconds = 60)
            => GetGripper(name) != null ? MoveGripper(name, position, speedRatio, 0, (int)timeoutSeconds) : MoveAxis(name, position);
        public bool CurAxePtp(string name, float position, decimal speed, float torque, int timeout) => Move(name, position);
        public bool WaitStop(string name, float position, int speed, float torque, float timeout) => Move(name, position);
        public bool AbsoluteHubMove(string name, float position, int speed, int acc, int timeout)
        {
            var g = GetGripper(name);
            return g != null && MoveAxis(g.ZAxisName, position);
        }
        public bool MoveRotate(int index, float angle, int speed, float torque, int timeout)
        {
            var g = GetGripper(index);
            if (g == null || !Connected) return false;
            if (FindAxis(g.Name) != null && !MoveAxis(g.Name, angle)) return false;
            g.Angle = angle;
            return true;
        }
        public bool Rotate(string name, float angle, int speed, float torque, int timeout)
        {
            var g = GetGripper(name);
            if (g == null || !Connected) return false;
            g.Angle = angle;
            return true;
        }

        /// <summary>Home opens the gripper and drops what it held.</summary>
        public bool HomeGripper(string name, int timeout)
        {
            var g = GetGripper(name);
            if (g == null || !Connected || IsEMGStop) return false;
            if (g.AxisName != null && FindAxis(g.AxisName) != null) FindAxis(g.AxisName).Home();
            g.Position = 0; g.Angle = 0; g.IsOpen = true; g.IsHolding = false;
            return true;
        }
        public bool HomeGrip(string name, int timeout) => HomeGripper(name, timeout);
        public bool HomeMove(string name, int timeout) => GetGripper(name) != null ? HomeGripper(name, timeout) : HomeAxes(new[] { name });
        public bool GoHome(string name, int timeout) => HomeMove(name, timeout);
        public bool RunHome(string name, int timeout) => HomeMove(name, timeout);
        public bool GripperResetAll() { foreach (var g in Grippers) g.IsRotateInHoming = false; return Connected; }
        public void TurnOffPneumaticControls() { PneumaticOn = false; }
        public bool CheckObjectInHand(string name, bool state, ref bool inHand, bool isDetectGripperPE2 = false)
        {
            var g = GetGripper(name);
            if (g == null || !Connected) return false;
            // inHand tells whether the hand is in the asked state (holding for true, empty for false).
            inHand = g.IsHolding == state;
            return true;
        }
    

        private bool MoveJaw(HXGripper g, float position)
        {
            if (g == null || !Connected || IsEMGStop) return false;
            HXAxis axis = g.AxisName != null ? FindAxis(g.AxisName) : null;
            float current = axis != null ? axis.Position : g.Position;
            if (axis != null && !MoveAxis(axis.Name, position)) return false;
            // Closing short of the jaw's end grips a part only when the gripper went down since the jaw last opened;
            // a part already held stays held when the jaw closes further.
            if (position < current) { g.IsOpen = false; g.IsHolding = g.IsHolding || (axis == null || position > axis.MinPos) && WentDown(g, axis); }
            else if (position > current) { g.IsOpen = true; g.IsHolding = false; g.OpenedAt = HXAxis.DownMoves; }
            g.Position = position;
            return true;
        }

        /// <summary>An axis went down since the jaw last opened: any but the jaw and the lifts of the other grippers.</summary>
        private bool WentDown(HXGripper g, HXAxis jaw)
            => (AxesComp.CurrentInstance?.AxisSets.FirstOrDefault()?.Members ?? Axes)
                .Any(a => a != jaw && a.LastDown > g.OpenedAt && !Grippers.Any(o => o != g && o.ZAxisName == a.Name));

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
    

        public HXAxis GetAxisByType(string type) => FindAxis(type);

        private HXGripper GripperOfAxisId(int id)
        {
            HXAxis axis = Axes.FirstOrDefault(a => a.Id == id);
            return axis == null ? null : Grippers.FirstOrDefault(g => g.AxisName == axis.Name);
        }

        public bool MoveGripperAbsolute(int id, float position, int speed, float torque, int timeout) => MoveJaw(GripperOfAxisId(id), position);
        public bool RotateGripperAbsolute(int id, float angle, int speed, float torque, int timeout) => MoveRotate(GripperOfAxisId(id), angle);
    

        /// <summary>The gripper driven by the named axis (or named so).</summary>
        public global::DriverLibrary.HXGripper GetHXGripper(string name) => Grippers.FirstOrDefault(g => g.Name == name || g.AxisName == name);
    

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
        public bool GrabBoard(string name, float position, float speed, float torque, int timeout) => MoveJaw(GetGripper(name), position);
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
        public bool GrabPlate(string name, float position, float speed, float torque, int timeout) => MoveJaw(GetGripper(name), position);
    

        /// <summary>Offsets are not simulated: nothing to reset.</summary>
        public void ResetOffset() { }
        public bool GrMoveHome(string name, int timeout) => HomeMove(name, timeout);
        public bool HomePosition(string name, int timeout) => HomeMove(name, timeout);
        public bool SetPosition(string name, float position, int speedRatio, float torque, int timeout) => Move(name, position, speedRatio);
        public HXGripper GetHxGripper(string name) => GetGripper(name);
        public object GetOneComponentByKey(string name) => GetGripper(name);
        /// <summary>Turns the gripper's wring to an angle.</summary>
        public bool Wring(string name, float angle, int speed, float torque, int timeout) => Rotate(name, angle, speed, torque, timeout);
        public object GetCompItem(string name) => GetGripper(name);
        public bool SimpleMove(string name, float position, int speed, float torque, int timeout) => Move(name, position, speed);
    

        public global::DriverLibrary.HXGripper GetGripperById(string name) => GetGripper(name);
        /// <summary>Opens the gripper to the given position (releasing what it holds).</summary>
        public bool Release(string name, float position, int speed, float torque, int timeout) => MoveGripper(name, position, speed, 0, timeout);
        /// <summary>Moves the clamp to the given position: closing past the empty position holds the object.</summary>
        public bool MoveClamp(string name, float position, int speed, float torque, int timeout) => Grip(name, position, speed, torque, timeout);
        public bool GripperMove(string name, float position, int speed, float torque) => GripperMove(name, position, speed, torque, 60);
        public bool MoveGripper(string name, float position, int speed, float torque, int timeout) => MoveGripper(name, position, speed, 0, timeout);
    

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
    
    

        public bool LocatMove(string name, float position, int speed, int acc, int timeout) => MoveAbs(name, position);
        public bool ExecLocMove(string name, float position, int speed, float torque, int timeout) => MoveAbs(name, position);
        public bool ExecHomeMove(string name, int timeout) => HomeMove(name, timeout);
    

        public bool ClipperEnabled { get; private set; } = true;
        public bool EnableClipper(bool enable) { ClipperEnabled = enable; return Connected; }
        public bool GripperInitialization(string name, int timeout) => HomeMove(name, timeout);
        public object GetGripperItemByGripperName(string name) => GetGripper(name);
        public bool MoveToStop() => StopMoveAll();
        /// <summary>Turns the gripper down to the transfer height and hands its object over (opens).</summary>
        public bool Turn(string name, float height, int speed, float torque, int timeout)
        {
            var g = GetGripper(name);
            if (g == null || !Connected || !Move(name, height, speed)) return false;
            g.IsHolding = false;
            g.IsOpen = true;
            return true;
        }
    

        public void ClearAxesErrors() => ResetAxisAlarm();
        public HXGripper GetComponent(string name) => GetGripper(name);
        public object GetComponentById(string name) => GetGripper(name);
        /// <summary>A gripper by name, else one of the unit's axes as a single-axis device.</summary>
        public object GetDevice(string name) => (object)GetGripper(name) ?? (FindAxis(name) is HXAxis a ? new HXSingleAxis(a, this) : null);
        public object GetGrip(string name) => GetGripper(name);
        public bool GotoSpeed(string name, float position, int speed, float torque, int timeout) => Move(name, position, speed);
        public bool MoveAbsNoWait(string name, float position, int speed, float torque, int timeout) => Move(name, position, speed);
        public bool MoveAbsZnoWait(string name, float position, int speed, float torque, int timeout) => Move(name, position, speed);
        public bool MoveAbsByGripperName(string name, float position, int speed, float torque, int timeout) => Move(name, position, speed);
        public bool MoveAbsR(string name, float position, int speed, float torque, int timeout) => Move(name, position, speed);
        public bool MoveAbsY(string name, float position, int speed, float torque, int timeout) => Move(name, position, speed);
        public bool MoveGripAbs(string name, float position, int speed, float torque, int timeout) => Move(name, position, speed);
        public bool MoveXYZ(string name, float position, int speed, float torque, int timeout) => Move(name, position, speed);
        public bool MoveAxesPosNoAliveCheck(string name, float position, int speed, float torque, int timeout) => Move(name, position, speed);
        /// <summary>Moves the gripper (or axis) by a distance from where it stands.</summary>
        public bool MoveRelZ(string name, float distance, int speed, float torque, int timeout)
        {
            var g = GetGripper(name);
            var a = FindAxis(name);
            if (g == null && a == null) return false;
            return Move(name, (g != null ? g.Position : a.Position) + distance, speed);
        }
    
    

        /// <summary>Resets the gripper: it homes, opens and drops what it held.</summary>
        public bool Home(string name, float position, int speed, float torque, int timeout) => HomeGripper(name, timeout);
        /// <summary>The jaw, and the Y (lift) axis, of the gripper at a 0-based position.</summary>
        public bool MoveAbs(int index, float position, int speed, float torque, int timeout)
            => index >= 0 && index < Grippers.Count && Move(Grippers[index].Name, position, speed);
        public bool MoveAbsY(int index, float position, int speed, float torque, int timeout)
            => index >= 0 && index < Grippers.Count && Grippers[index].AxisYName != null && MoveAxis(Grippers[index].AxisYName, position);
        public HXGripper FindGripperByName(string name) => GetGripper(name);
        /// <summary>Moves the gripper's claw (jaw) to the position.</summary>
        public bool MoveClaw(string name, float position, int speed, float torque, int timeout) => Move(name, position, speed);
    

        /// <summary>The gripper named by the motion card's axis set with that Id.</summary>
        public string GetGripperName(int setId) => AxesComp.CurrentInstance?.GetAxisSet(setId)?.Gripper;

        /// <summary>A gripper axis by its axis object: the component's own axis of that name.</summary>
        public HXAxis GetAxis(HXAxis axis) => axis == null ? null : FindAxis(axis.Name);
        /// <summary>Turns the gripper working on that axis to the angle.</summary>
        public bool Rotate(HXAxis axis, float angle, float speed) => axis != null && Rotate(GetGripperByAxisName(axis.Name)?.Name, angle, (int)speed, 0f, 60);

        /// <summary>Drives the gripper (or axis) of that name to the position.</summary>
        public bool BackZero(string name, float position, int speed, float torque, int timeout) => MoveNamed(name, position);
        /// <summary>Moves land at once, so the wait ends at once: true when the gripper's axis stands at its origin.</summary>
        public bool WaitAxisInOrigin(string name, int timeout)
        {
            HXAxis axis = FindAxis(GetGripper(name)?.AxisName ?? name);
            return Connected && axis != null && System.Math.Abs(axis.Position) <= 0.01f;
        }
        /// <summary>The axis' sensor signal: present once the axis has stopped, which it has (moves land at once).</summary>
        public bool WaitSensorSignal(string name, int timeout) => Connected && FindAxis(name) != null;

        /// <summary>The gripper units (each a named group of axes, config "GripUnits").</summary>
        public List<Gripper> GripUnits { get; set; } = new List<Gripper>();
        public object GetGripByName(string name) => GetGripper(name);
        /// <summary>Opens every gripper: each lets go of what it held.</summary>
        public bool GrabOpen()
        {
            foreach (var g in Grippers) { g.IsOpen = true; g.IsHolding = false; }
            return Connected;
        }
        /// <summary>Closes the gripper working on that axis to the position.</summary>
        public bool CloseGripperToPos(HXAxis axis, float position, int speedrate = 100, int gripspeed = 100) => axis != null && FindAxis(axis.Name) != null && MoveNamed(axis.Name, position);
        /// <summary>The gripper or axis is ready: it is known here and the component is connected.</summary>
        public bool CheckCondition(string name, int timeout) => Connected && (GetGripper(name) != null || FindAxis(name) != null);

        /// <summary>Reads the gripping sensor once: whether the hand is in the asked state (holding for true).</summary>
        public bool CheckGripperSensorInGripping(string name, bool state, ref bool inGripping, bool withWarning, CancellationToken token)
        {
            if (token.IsCancellationRequested) return false;
            return CheckObjectInHand(name, state, ref inGripping, withWarning);
        }
    

        public bool MoveAbsRotate(string name, float angle, int speed, float torque, int timeout) => MoveRotate(GetGripper(name), angle);
        public bool MoveAbsWidth(string name, float width, int speed, float torque, int timeout) => MoveJaw(GetGripper(name), width);
        public bool OpenGripper(string name, float position, int speed, int torque, int timeout) => MoveNamed(name, position);
        public object GetSingleGripper(string name) => GetGripper(name);
        public bool MoveAbs(string name, float position, float speed, float torque) => MoveNamed(name, position);
        public bool MoveAbs(string name, float position, float speed, float torque, int timeout) => MoveNamed(name, position);
    

        public bool MoveAbsEx(string name, float position, int speed, float torque, int timeout) => Move(name, position, speed);
        public bool StopMove(string name, float position, int speed, float torque, int timeout) => MoveAbsZ(name, position, speed, torque, timeout);
    

        public bool MoveAbsClamp(string name, float position, int speed, float torque, int timeout) => MoveAbs(name, position, speed, torque);
        /// <summary>A gripper by its name or jaw axis, else an axis.</summary>
        public object FetchDevice(string name) => (object)GetGripper(name) ?? FindAxis(name);
        public bool RotateGripperOut(string name, float angle, int speed, float torque, int timeout) => MoveRotateAbsSync(name, angle, speed, torque, timeout);
        public object AxesSet(string name) => GetGripper(name);
        public bool Move(string name, float position, int speed, int synType, int Timeout) => Move(name, position, speed, 0f, Timeout);
        public bool MoveAbsPlace(string name, float position, int speed, float torque, int timeout) => MoveAbs(name, position, speed, torque);
        public bool MoveAbsToWantedPosition(string name, float position, int speed, float torque, int timeout) => MoveAbs(name, position, speed, torque);
        /// <summary>The named gripper's break axis (config BreakAxisName) to the position.</summary>
        public bool MoveBreakAbsToWantedPosition(string name, float position, int speed, float torque, int timeout)
            => GetGripper(name)?.BreakAxisName is string axis && MoveAxis(axis, position);
        public bool MoveJaw(string name, float position, int speed, float torque, int timeout) => GetGripper(name) != null && MoveJaw(GetGripper(name), position);
    
    

        public bool AxisMoveAbs(string name, float position, int speed, float torque, int timeout) => Move(name, position, speed, 0, timeout);
    
    }

}
namespace DriverManager
{
    public partial class GrippersComp
    {
        /// <summary>Moves the named axis of the gripper to the top of its configured range.</summary>
        public bool MoveToMaxLocation(string gripperName, string axisName, int speed, float torque, int timeout)
            => GetGripper(gripperName) != null && FindAxis(axisName) != null && MoveAxis(axisName, FindAxis(axisName).MaxPos);
        /// <summary>Opens the gripper (jaw axis to its maximum), or moves a plain axis to its maximum.</summary>
        public bool OpenToLocation(string name, int timeout)
        {
            var g = GetGripper(name);
            var axis = g != null && g.AxisName != null ? FindAxis(g.AxisName) : FindAxis(name);
            return axis != null && MoveNamed(name, axis.MaxPos);
        }
        public bool MoveGrab(string name, float position, int speed, float torque, int timeout) => MoveNamed(name, position);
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
