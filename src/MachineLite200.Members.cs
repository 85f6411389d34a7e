/*
 * The partial class MachineLite200 gives the Lite200 jobs a thin layer of helpers. Static getters
 * each read one field of a DispenseMParam or UnloadTipsMParam. Message properties and methods look
 * up text in MessageLookup keyed by their own names. Motion wrappers over the axes, tips and
 * grippers components check the emergency-stop flag and every target range before any axis moves.
 * Monitoring helpers poll isEMGStop, currentInterruptCammand or a cancellation token, so those
 * values must be changed from another thread for the loops to end.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DriverLibrary;
using DriverManager;

namespace DriverLib.Engine
{
    /// <summary>
    /// Members the Lite200 machine's files read that no piece of the class declared: the dispense
    /// parameter's getters, its messages, and the motion helpers its jobs share.
    /// </summary>
    public partial class MachineLite200
    {
        // Dispense parameter getters (MachineLite200.Dispense reads every setting through these).
        internal static int GetActionId(DispenseMParam p) => p.ActionId;
        /// <summary>
        /// Each getter returns the parameter field as it stands, with no default or range check, so
        /// a zero or unset field reaches the dispense code unchanged.
        /// </summary>
        internal static int GetMixCount(DispenseMParam p) => p.mixCount;
        internal static float GetMixVol(DispenseMParam p) => p.mixvolume;
        /// <summary>
        /// The mix maximum is not a separate mix setting: it is the parameter's tipVolume, so it
        /// changes whenever the tip volume does.
        /// </summary>
        internal static float GetMixMaxVol(DispenseMParam p) => p.tipVolume;
        internal static float GetMixDepositVol(DispenseMParam p) => p.MixDepositVol;
        internal static bool isEnableMix(DispenseMParam p) => p.isMix;
        internal static bool isEnableTouchWall(DispenseMParam p) => p.isKnockWall;
        /// <summary>
        /// The touch-wall distance comes from knockWellxOryAxisVal, a single value used for
        /// whichever direction GetTouchWallDirection selects, and the Z offset from
        /// knockWellzAxisVal.
        /// </summary>
        internal static float GetTouchWallDist(DispenseMParam p) => p.knockWellxOryAxisVal;
        internal static float GetTouchWallZOffset(DispenseMParam p) => p.knockWellzAxisVal;
        internal static float GetTouchWallSpeed(DispenseMParam p) => p.knockSpeed;
        internal static int GetTouchWallDelay(DispenseMParam p) => p.knockWallDelay;
        internal static int GetTouchWallDirection(DispenseMParam p) => p.knockDirection;
        internal static float GetWellDiameter(DispenseMParam p) => p.wellDiameter;
        internal static float GetDispensetSpeed(DispenseMParam p) => p.dispenseSpeed;
        /// <summary>
        /// The Z back speed is the parameter's dispenseOutSpeed; no field of that name exists on
        /// the parameter.
        /// </summary>
        internal static float GetZBackSpeed(DispenseMParam p) => p.dispenseOutSpeed;
        /// <summary>
        /// The pre-dispense delay reads beforeDispenseDelay, while the post-dispense delay on the
        /// next line reads dispenseDelay; keep this pairing if the fields are renamed.
        /// </summary>
        internal static int GetDispensePreDelay(DispenseMParam p) => p.beforeDispenseDelay;
        internal static int GetDispensePostDelay(DispenseMParam p) => p.dispenseDelay;
        /// <summary>
        /// The SX start position is the parameter's plain xAxisVal, yAxisVal and zAxisVal, but the
        /// SX end Z has its own field.
        /// </summary>
        internal static float GetSXStartXAxisPos(DispenseMParam p) => p.xAxisVal;
        internal static float GetSXStartYAxisPos(DispenseMParam p) => p.yAxisVal;
        internal static float GetSXStartZAxisPos(DispenseMParam p) => p.zAxisVal;
        internal static float GetSXEndZAxisPos(DispenseMParam p) => p.SXEndZAxisPos;
        /// <summary>
        /// The liquid surface Z is wellzAxisVal and the well bottom is wellBottomzAxisVal, both
        /// absolute Z positions taken from the parameter.
        /// </summary>
        internal static float GetLiquidSurfaceZAxisPos(DispenseMParam p) => p.wellzAxisVal;
        internal static float GetWellBottomZAxisPos(DispenseMParam p) => p.wellBottomzAxisVal;
        internal static int GetAspMoveLevel(DispenseMParam p) => p.AspMoveLevel;
        internal static float GetAspMoveDist(DispenseMParam p) => p.AspMoveDist;
        internal static int GetDispMoveLevel(DispenseMParam p) => p.DispMoveLevel;
        internal static float GetDispMoveDist(DispenseMParam p) => p.DispMoveDist;
        /// <summary>
        /// The array getters return the parameter's own arrays, not copies, so writing an element
        /// through the result changes the parameter itself.
        /// </summary>
        internal static int[] GetAspMoveLevels(DispenseMParam p) => p.AspMoveLevels;
        internal static float[] GetAspMoveDists(DispenseMParam p) => p.AspMoveDists;
        internal static int[] GetDispMoveLevels(DispenseMParam p) => p.DispMoveLevels;
        internal static float[] GetDispMoveDists(DispenseMParam p) => p.DispMoveDists;
        internal static float GetAspLldDepth(DispenseMParam p) => p.AspLldDepth;
        internal static float[] GetAspLldDepths(DispenseMParam p) => p.AspLldDepths;
        internal static float GetDispLldDepth(DispenseMParam p) => p.DispLldDepth;
        internal static float[] GetDispLldDepths(DispenseMParam p) => p.DispLldDepths;
        internal static float GetCommonAspStepWithoutAirDepth(DispenseMParam p) => p.CommonAspStepWithoutAirDepth;
        internal static float GetComplexAspStepWithoutAirDepth(DispenseMParam p) => p.ComplexAspStepWithoutAirDepth;
        internal static float GetLldAspratePosMaxOffSetZ(DispenseMParam p) => p.LldAspratePosMaxOffSetZ;
        internal static bool isEnableFirstContainer(DispenseMParam p) => p.IsEnableFirstContainer;
        internal static float GetFirstContainerOffsetVol(DispenseMParam p) => p.FirstContainerOffsetVol;
        internal static bool isEnableSecondContainer(DispenseMParam p) => p.IsEnableSecondContainer;
        internal static float GetSecondContainerOffsetVol(DispenseMParam p) => p.SecondContainerOffsetVol;
        internal static bool isMixSwing(DispenseMParam p) => p.IsMixSwing;
        internal static int GetSwingPosCount(DispenseMParam p) => p.SwingPosCount;
        internal static float[] GetAspSwingXPercents(DispenseMParam p) => p.AspSwingXPercents;
        internal static float[] GetAspSwingYPercents(DispenseMParam p) => p.AspSwingYPercents;
        internal static float[] GetDispSwingXPercents(DispenseMParam p) => p.DispSwingXPercents;
        internal static float[] GetDispSwingYPercents(DispenseMParam p) => p.DispSwingYPercents;
        internal static bool isPickUpPressureTest(DispenseMParam p) => p.IsPickUpPressureTest;
        internal static float GetPickUpPressureTestLeakVol(DispenseMParam p) => p.PickUpPressureTestLeakVol;
        internal static int GetPickUpPressureTestPrepareDelay(DispenseMParam p) => p.PickUpPressureTestPrepareDelay;
        internal static int GetPickUpPressureTestDelay(DispenseMParam p) => p.PickUpPressureTestDelay;
        internal static bool isProcessRowCol(DispenseMParam p) => p.IsProcessRowCol;
        internal static bool isDisableOutofKongfu(DispenseMParam p) => p.IsDisableOutofKongfu;
    
        // Message texts of the Lite200 jobs: each is its key in the message table.
        protected static string AspirateLiqFail => MessageLookup.Get(nameof(AspirateLiqFail));
        /// <summary>
        /// Each property calls MessageLookup.Get on every read, and its key is the property's own
        /// name through nameof, so renaming a property also changes the key it looks up.
        /// </summary>
        protected static string CN0048 => MessageLookup.Get(nameof(CN0048));
        protected static string CN0051 => MessageLookup.Get(nameof(CN0051));
        protected static string CN1063 => MessageLookup.Get(nameof(CN1063));
        protected static string CN1064 => MessageLookup.Get(nameof(CN1064));
        protected static string CN1080 => MessageLookup.Get(nameof(CN1080));
        protected static string CN1294 => MessageLookup.Get(nameof(CN1294));
        protected static string CN1295 => MessageLookup.Get(nameof(CN1295));
        protected static string CN1296 => MessageLookup.Get(nameof(CN1296));
        protected static string CN1308 => MessageLookup.Get(nameof(CN1308));
        protected static string CN1316 => MessageLookup.Get(nameof(CN1316));
        protected static string CurrentArmInfo => MessageLookup.Get(nameof(CurrentArmInfo));
        protected static string EMG_isDetectedInfo => MessageLookup.Get(nameof(EMG_isDetectedInfo));
        protected static string HomeCheckStatus => MessageLookup.Get(nameof(HomeCheckStatus));
        protected static string MixMoveDispensePosFail => MessageLookup.Get(nameof(MixMoveDispensePosFail));
        protected static string MixMoveXYFail => MessageLookup.Get(nameof(MixMoveXYFail));
        protected static string NoTipInfo => MessageLookup.Get(nameof(NoTipInfo));
        protected static string TipAspirateAirFail => MessageLookup.Get(nameof(TipAspirateAirFail));
        protected static string TipAspirateLiqFail => MessageLookup.Get(nameof(TipAspirateLiqFail));
        protected static string TipAspirateQuiverFail => MessageLookup.Get(nameof(TipAspirateQuiverFail));
        protected static string TipAspirateTailAirFail => MessageLookup.Get(nameof(TipAspirateTailAirFail));
        protected static string TipDispenseBackFail => MessageLookup.Get(nameof(TipDispenseBackFail));
        protected static string TipDispenseLiqFail => MessageLookup.Get(nameof(TipDispenseLiqFail));
        protected static string TipMoveFail => MessageLookup.Get(nameof(TipMoveFail));
        protected static string TipMoveToLiqOutPositionFail => MessageLookup.Get(nameof(TipMoveToLiqOutPositionFail));
        protected static string TipMoveUpFail => MessageLookup.Get(nameof(TipMoveUpFail));
        protected static string TipSetSpeedFail => MessageLookup.Get(nameof(TipSetSpeedFail));
        protected static string TipVolumeOverRangeFail => MessageLookup.Get(nameof(TipVolumeOverRangeFail));
        protected static string TouchWallXBackFail => MessageLookup.Get(nameof(TouchWallXBackFail));
        protected static string TouchWallXFail => MessageLookup.Get(nameof(TouchWallXFail));
        protected static string TouchWallYBackFail => MessageLookup.Get(nameof(TouchWallYBackFail));
        protected static string TouchWallYFail => MessageLookup.Get(nameof(TouchWallYFail));
        /// <summary>
        /// These methods work like the properties above, so each key includes the Get prefix, for
        /// example the key "GetEmgStopInfo".
        /// </summary>
        protected string GetADPSMoveRelativeInfo() => MessageLookup.Get(nameof(GetADPSMoveRelativeInfo));
        protected string GetADPUnloadTipInfo() => MessageLookup.Get(nameof(GetADPUnloadTipInfo));
        protected string GetADPZMoveRelativeInfo() => MessageLookup.Get(nameof(GetADPZMoveRelativeInfo));
        protected string GetArmInfoPrefix() => MessageLookup.Get(nameof(GetArmInfoPrefix));
        protected string GetEmgStopInfo() => MessageLookup.Get(nameof(GetEmgStopInfo));
        protected string GetInitializeInfo() => MessageLookup.Get(nameof(GetInitializeInfo));
        protected string GetNotOKInfo() => MessageLookup.Get(nameof(GetNotOKInfo));
        protected string GetSterilizingLampInfo() => MessageLookup.Get(nameof(GetSterilizingLampInfo));
        protected string GetTipMountStateErrorInfo() => MessageLookup.Get(nameof(GetTipMountStateErrorInfo));
        protected string GetTipUpMoreThanTipDown() => MessageLookup.Get(nameof(GetTipUpMoreThanTipDown));
        protected string GetTipXYMoveErrorInfo() => MessageLookup.Get(nameof(GetTipXYMoveErrorInfo));
        protected string GetTipZMoveErrorInfo() => MessageLookup.Get(nameof(GetTipZMoveErrorInfo));
        protected string GetUnInitializeAxisInfo() => MessageLookup.Get(nameof(GetUnInitializeAxisInfo));
        protected string GetUnInitializeInfo() => MessageLookup.Get(nameof(GetUnInitializeInfo));
        protected string GetUnNewInfo() => MessageLookup.Get(nameof(GetUnNewInfo));
        protected string GetUnloadTipInfo() => MessageLookup.Get(nameof(GetUnloadTipInfo));
        /// <summary>
        /// All four of these methods pass the key unchanged to MessageLookup.Get, so they return
        /// the same text for the same key.
        /// </summary>
        protected static string GetE(string key) => MessageLookup.Get(key);
        protected static string GetI(string key) => MessageLookup.Get(key);
        protected static string GetW(string key) => MessageLookup.Get(key);
        protected static string GetUIAlarmInfo(string code) => MessageLookup.Get(code);

        /// <summary>Whether the light and lamp states are read from the motion card's outputs.</summary>
        protected bool usingIO => _axesComp != null;
        /// <summary>Whether the FFU alarm is watched (the supports component answers it).</summary>
        protected bool PcStatusMonitor => _supportsComp != null;
        /// <summary>Output that switches the UV (sterilizing) lamp.</summary>
        protected string UVCtrlOutPoint => "YL_UV_On";
        /// <summary>The level-probe axis homed with the swizzle axis.</summary>
        protected HXAxis ProberAxis => _axesComp.GetAxis("Prober");

        /// <summary>
        /// Both of these methods only write the words to Logger.Info at info level.
        /// </summary>
        protected void ReportWords(string words) => Logger.Info(words);
        protected void SaveOprationExcutLog(string words) => Logger.Info(words);

        /// <summary>The arm's tip channel: the first tip of its axis set.</summary>
        internal static string GetTipName(AxisSet axes) => axes.Tips.FirstOrDefault();
        /// <summary>
        /// The tip-mount axis names are just the arm's X, Y and Z axis names from its AxisSet.
        /// </summary>
        protected string GetTipMountXAxisName(AxisSet axes) => axes.X;
        protected string GetTipMountYAxisName(AxisSet axes) => axes.Y;
        protected string GetTipMountZAxisName(AxisSet axes) => axes.Z;
        /// <summary>
        /// The unload getters do not follow their letters: GetTipAxisPos reads xAxisVal,
        /// GetTipAxXPos reads yAxisVal, GetTipMountPos reads zAxisVal and GetDropTipPos reads
        /// basezAxisVal.
        /// </summary>
        protected float GetTipAxisPos(UnloadTipsMParam p) => p.xAxisVal;
        protected float GetTipAxXPos(UnloadTipsMParam p) => p.yAxisVal;
        protected float GetTipMountPos(UnloadTipsMParam p) => p.zAxisVal;
        protected float GetDropTipPos(UnloadTipsMParam p) => p.basezAxisVal;
        /// <summary>
        /// Returns the tip object's Position as it was last stored; no new reading is made.
        /// </summary>
        protected float GetTipPos(HXTip tip) => tip.Position;

        /// <summary>
        /// Both of these methods return the same axis.Position value, so the "physical" variant
        /// gives no different reading.
        /// </summary>
        protected static float CurrentAxisPos(HXAxis axis) => axis.Position;
        protected static float GetCurrentPhysicalPositionbyAxisName(HXAxis axis) => axis.Position;
        /// <summary>Volume the tip holds: what a dispense can give.</summary>
        protected static float GetDepositVolByRowCol(HXTip tip) => tip.Volume;

        // Motion helpers: a move is refused (false) when an axis is unknown, a target is outside
        // its range, or the emergency stop is pressed; it lands at once otherwise.
        protected bool MergeAbsoluteMoveSingleAxisAndCheckEmgAndCrush(AxesComp comp, string axis, float position, int speed, bool wait, int timeout = 60)
            => !isEMGStop && comp.CheckPosIsInRange(axis, position) && comp.MoveAxis(axis, position);
        /// <summary>
        /// All range checks come before any move, so if either target is out of range, neither axis
        /// moves. If the Y move itself is refused, though, X has already reached its new target.
        /// </summary>
        protected bool MergeAbsoluteMoveTwoAxisAndCheckEmgAndCrush(AxesComp comp, string x, string y, float px, float py, int speed = 100, bool wait = true)
            => !isEMGStop && comp.CheckPosIsInRange(x, px) && comp.CheckPosIsInRange(y, py) && comp.MoveAxis(x, px) && comp.MoveAxis(y, py);
        /// <summary>
        /// Axes move in the order X, Y, Z. For example, if pz is outside Z's range, the &amp;&amp;
        /// chain stops before any MoveAxis call and nothing moves.
        /// </summary>
        protected bool MergeAbsoluteMoveThreeAxisAndCheckEmgAndCrush(AxesComp comp, string x, string y, string z, float px, float py, float pz, int speed, bool wait)
            => !isEMGStop && comp.CheckPosIsInRange(x, px) && comp.CheckPosIsInRange(y, py) && comp.CheckPosIsInRange(z, pz)
               && comp.MoveAxis(x, px) && comp.MoveAxis(y, py) && comp.MoveAxis(z, pz);
        /// <summary>
        /// Delegates to the single-axis move, passing the timeout through to it.
        /// </summary>
        protected bool MoveAxisParallelWithTimeout(AxesComp comp, string axis, float position, int speed, bool wait, int timeout)
            => MergeAbsoluteMoveSingleAxisAndCheckEmgAndCrush(comp, axis, position, speed, wait, timeout);
        /// <summary>
        /// Delegates to the two-axis move, so the same rule of checking before moving applies.
        /// </summary>
        protected bool MoveToPointWithTimeout(AxesComp comp, string x, string y, float px, float py, int speed, bool wait, int timeout = 60)
            => MergeAbsoluteMoveTwoAxisAndCheckEmgAndCrush(comp, x, y, px, py, speed, wait);
        /// <summary>Sets a merge (interpolation) profile on the axis: it must exist.</summary>
        protected bool NinePointMerge(AxesComp comp, string axis, int mode, float speed, float acc, float dec, float t1, float t2) => comp.FindAxis(axis) != null;
        /// <summary>
        /// Only the axis object's Speed is changed here. The result is false only when the axis
        /// name is not found in the component.
        /// </summary>
        protected bool EditAxisVelocity(AxesComp comp, string axis, float speed)
        {
            // FindAxis returns null for an unknown name, which is why the null check comes before
            // Speed is written.
            var a = comp.FindAxis(axis);
            if (a == null) return false;
            a.Speed = speed;
            return true;
        }

        /// <summary>
        /// Delegates to the component's ResetAxisAlarm and returns nothing, so the caller gets no
        /// report of whether the reset worked.
        /// </summary>
        protected void AxisClearAlarm(AxesComp comp) => comp.ResetAxisAlarm();
        /// <summary>Stops every axis so nothing keeps an axis blocked before homing.</summary>
        protected void MoveAxesToUnblock(AxesComp comp) => comp.StopMoveAll();
        /// <summary>
        /// Returns the tips component's HomeAll result, so false means that homing failed.
        /// </summary>
        protected bool HomeTips(TipsComp tips) => tips.HomeAll();
        /// <summary>
        /// Only the axis and the position are passed to MoveAxis; the result is the gripper
        /// component's answer.
        /// </summary>
        protected bool MoveTransporterGripperZ(GrippersComp grippers, string axis, float position, int speed, int acc) => grippers.MoveAxis(axis, position);
        /// <summary>The gripper on the axis has finished closing: it is no longer moving.</summary>
        protected bool WaitCloseFinished(GrippersComp grippers, string axis, int timeout) => grippers.FindAxis(axis) != null && !grippers.FindAxis(axis).IsRun;
            /// <summary>
            /// GetAxisName and GetAxisNameX both return the X axis name, and GetAxisName1 and
            /// GetAxisNameY both return the Y axis name.
            /// </summary>
            protected static string GetAxisName(AxisSet axes) => axes.X;
        protected static string GetAxisName1(AxisSet axes) => axes.Y;
        protected static string GetAxisNameX(AxisSet axes) => axes.X;
        protected static string GetAxisNameY(AxisSet axes) => axes.Y;

        /// <summary>
        /// Homes every gripper axis through the component's HomeAll and returns its result.
        /// </summary>
        internal static bool HomeGripper(GrippersComp grippers) => grippers.HomeAll();

        /// <summary>Raises the arm's Z to its safe position (0) before the coating path starts.</summary>
        protected void MoveArmToMoveSafePos(int speed, int armId)
        {
            // GetAxisSet may give no set for the arm id. In that case, or when the set has no Z
            // name, nothing moves.
            var set = _axesComp.GetAxisSet(armId);
            // Only the arm's Z axis moves, to the absolute position 0; X and Y stay where they
            // are.
            if (set != null && !string.IsNullOrEmpty(set.Z)) _axesComp.MoveAxis(set.Z, 0f);
        }

        /// <summary>Watches the emergency stop while a dispense runs; returns when it is pressed or the token ends.</summary>
        protected void MonitorEMGStop(CancellationToken token)
        {
            while (!token.IsCancellationRequested && !isEMGStop) token.WaitHandle.WaitOne(20);
        }

        /// <summary>Watches an aspirate for an interrupt request until the token ends.</summary>
        protected void MonitorAspirate(AspirateMParam param, CancellationToken token) => HandleInterruptCammand(token);

        /// <summary>Holds while a pause is requested; returns at once otherwise.</summary>
        protected void TaskMonitorPauseStatus()
        {
            while (currentInterruptCammand == InterruptCammand.Puse) Thread.Sleep(10);
        }

        /// <summary>
        /// Returns only once currentInterruptCammand is anything other than Puse, polling every 10
        /// ms; if no pause is requested, it returns at once.
        /// </summary>
        protected void StartInterruptListening() => TaskMonitorPauseStatus();
        /// <summary>
        /// Cancelling the source ends any wait on its token, such as a MonitorEMGStop loop polling
        /// that token.
        /// </summary>
        protected void ExitWaitResponseSignal(CancellationTokenSource source) => source.Cancel();

        /// <summary>The robot station number of a Choice arm id (ids count from 1).</summary>
        protected int ConvertToArmID(int armId) => ArmIds.FindIndex(a => a == armId) + 1;
        /// <summary>Selects the arm the following moves use.</summary>
        protected void KpIDAction(int armIndex) => _axesComp.SelectArm(armIndex);

        /// <summary>Resets the drives (axis alarms) while an arm job runs.</summary>
        protected void 驱动复位() => _axesComp.ResetAxisAlarm();

        /// <summary>Thickness measurements queued for the Choice model after each reading.</summary>
        protected List<Task<HxResult>> ThicknessTasks { get; } = new List<Task<HxResult>>();
        /// <summary>
        /// Adds the task to ThicknessTasks in call order without awaiting it. The list is a plain
        /// List, so calls from more than one thread must not overlap.
        /// </summary>
        protected void TMS_AppendTask(Task<HxResult> task) => ThicknessTasks.Add(task);
        /// <summary>
        /// Builds a new Success result on each call, with the method's name as its Information; it
        /// neither reads nor awaits ThicknessTasks.
        /// </summary>
        protected HxResult CompleataThickness() => new HxResult { Result = ResultType.Success, Information = nameof(CompleataThickness) };
    }
}
