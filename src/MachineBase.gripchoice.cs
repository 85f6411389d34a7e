using System.Linq;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using DriverLibrary;
using DriverManager;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    /// <summary>
    /// The members the gripper, Choice, Coating and DistanceMeasure parts of MachineBase call but no
    /// part declares: the arm's axis names (read from the arm's axis set in the model's config), the
    /// messages (each returns its own name, as the message tables do) and small move helpers.
    /// </summary>
    public partial class MachineBase
    {
        #region gripper moves and alarm resets (MachineBase.37.cs)

        protected AxisSet GetAxisSet(AxesComp axes, int index) => axes?.GetAxisSet(index);
        protected HXAxis GetAxis(AxesComp axes, string name) => axes?.GetAxis(name);
        protected float GetAxisPosition(HXAxis axis) => axis.Position;

        protected string GetADPSAxisName(AxisSet set) => set.S;
        protected string GetADPXAxisName(AxisSet set) => set.X;
        protected string GetADPYAxisName(AxisSet set) => set.Y;
        protected string GetADPZAxisName(AxisSet set) => set.Z;
        protected string GetZAxisName(AxisSet set) => set.Z;
        protected string GetGripperId(AxisSet set) => set.Gripper;
        protected string GetGripperAxisName(AxisSet set) => set.GripperAxisName;
        protected string GetRotateAxisName(AxisSet set) => set.AxisGrabRotate;

        protected string GetAxisSetNotFoundInfo() => nameof(GetAxisSetNotFoundInfo);
        protected string GetGripperAxisNotFoundInfo() => nameof(GetGripperAxisNotFoundInfo);
        protected string GetGripperMoveInfo() => nameof(GetGripperMoveInfo);
        protected string GetGripperRotateInfo() => nameof(GetGripperRotateInfo);
        protected string GetZMoveInfo() => nameof(GetZMoveInfo);
        protected string GetNotInitializedInfo() => nameof(GetNotInitializedInfo);
        protected string GetEmergencyStopInfo() => nameof(GetEmergencyStopInfo);
        protected string GetMoveFailedInfo() => nameof(GetMoveFailedInfo);

        /// <summary>Hidden string by id: like every hidden string it gives back its id, not a decoded text.</summary>
        protected string ReadString(int id) => MessageLookup.Get(id.ToString(CultureInfo.InvariantCulture));

        protected string SerializeResult(HxResult result) => JsonConvert.SerializeObject(result);

        protected void CancelTokenSource(CancellationTokenSource source) => source.Cancel();

        /// <summary>The pause watcher beside a gripper move is the interrupt handler loop.</summary>
        protected void PauseControlLoop(CancellationTokenSource source) => HandleInterruptCammand(source.Token);

        protected bool GripperMoveAbsolute(GrippersComp grippers, string gripperName, float position, int speed, float torque, int timeout)
            => grippers.MoveSingleAbsSync(gripperName, position, speed, torque, timeout);

        protected bool GripperRotateAbsolute(GrippersComp grippers, string gripperName, float angle, int speed, float torque, int timeout)
            => grippers.MoveRotateAbsSync(gripperName, angle, speed, torque, timeout);

        protected bool AxisMoveRelative(AxesComp axes, string axisName, float distance, int speed, bool wait)
            => axes.MoveRelSingleSync(axisName, distance, speed, wait);

        #endregion


        #region messages (each returns its own name or the key it is given, as the message tables do)

        protected string DevelopCaption(string caption) => MessageLookup.Get(caption);
        protected string GetMessageByLanguage(string key, string defaultText) => MessageLookup.Get(key);
        protected string GetUnInitializedMessage() => nameof(GetUnInitializedMessage);
        protected string GetNotHomedMessage() => nameof(GetNotHomedMessage);
        protected string GetAlarmEmergencyStopMessage() => nameof(GetAlarmEmergencyStopMessage);
        protected string GetGripTransportConfigMessage() => nameof(GetGripTransportConfigMessage);
        protected string ConfigureInformationModificationRuleMessage() => nameof(ConfigureInformationModificationRuleMessage);
        protected string ErrorMessage_ChoiceForCoating() => nameof(ErrorMessage_ChoiceForCoating);
        protected string ErrorMessage_NoInitialize() => nameof(ErrorMessage_NoInitialize);
        protected string ErrorMessage_EMGStop() => nameof(ErrorMessage_EMGStop);
        protected string ErrorMessage_ArmParamErr() => nameof(ErrorMessage_ArmParamErr);
        protected string ErrorMessage_HeightErr() => nameof(ErrorMessage_HeightErr);
        protected string ErrorMessage_ErrTip() => nameof(ErrorMessage_ErrTip);
        protected string ErrorMessage_CkTipMount() => nameof(ErrorMessage_CkTipMount);
        protected string ErrorMessage_CkGripperIsOpen() => nameof(ErrorMessage_CkGripperIsOpen);
        protected string ErrorMessage_MachineMoveFailed() => nameof(ErrorMessage_MachineMoveFailed);

        /// <summary>Engine language table: an entry gives back its key.</summary>
        protected sealed class KeyTable
        {
            public string this[string key] => MessageLookup.Get(key);
        }
        protected readonly KeyTable _语言资略Lang = new KeyTable();

        protected void AddLogWriteLine(string message) => WriteLog(message);
        protected void LogLine(string message) => WriteLog(message);
        protected void MonitorMessage(string message) => WriteLog(message);
        protected void ShowMessageRt(int delay) => WriteLog($"{nameof(ShowMessageRt)} {delay}");
        protected void LogMeasurePoint(Point point) => WriteLog($"{nameof(LogMeasurePoint)} {point.X},{point.Y}");

        #endregion

        #region axis positions, names and arm geometry

        /// <summary>The interrupt check of a monitor loop; the flag the caller passes does not change it.</summary>
        protected bool CheckAndResponseInterruptSignal(HxResult hxResult, out HxResult hxResultNew, bool isMonitor) => CheckAndResponseInterruptSignal(hxResult, out hxResultNew);

        protected float GetCurrentAxisPosition(HXAxis axis) => axis.Position;
        protected float GetAxisCurrentPosition(HXAxis axis) => axis.Position;
        protected float GetAxisPos(HXAxis axis) => axis.Position;
        protected float GetAxisCmdPos(HXAxis axis) => axis.Position;

        /// <summary>The motor group (axis set) of that name in the model's config.</summary>
        protected AxisSet GetAxisGroup(string name) => _axesComp?.AxisSets.FirstOrDefault(s => s.name == name);

        protected string Coating_Assist2Arm => AxisRole("Assist2Arm");
        protected string Coating_Assist2ArmRot => AxisRole("Assist2ArmRot");

        /// <summary>Number of tool (tip) channels.</summary>
        protected int ToolNum => _tipsComp?.Tips.Count ?? 0;

        /// <summary>Offset of the arm from arm 1 (config).</summary>
        protected Point3D GetArmOffset(int armId)
        {
            AxisSet set = _axesComp?.GetAxisSet(armId);
            return set == null ? new Point3D(0, 0, 0) : new Point3D(set.OffsetX, set.OffsetY, set.OffsetZ);
        }

        protected Point3D GetArmPoint(int armId, Point3D basePoint)
        {
            Point3D offset = GetArmOffset(armId);
            return new Point3D(basePoint.X + offset.X, basePoint.Y + offset.Y, basePoint.Z + offset.Z, basePoint.R);
        }

        protected bool M4AxisMoveToPos(string axisName, float position, int speed, bool wait) => _axesComp.MoveAbsSingleSync(axisName, position, speed, wait);
        protected bool M4AxisMoveToPos(string xName, string yName, float x, float y, int speed, bool wait) => _axesComp.MoveAbsSingleSync(xName, yName, x, y, speed, wait);
        protected bool M4GripperEqualWidthAndFingerMoveToPosition(string gripperName, float position, int speed, float torque = 0f) => _grippersComp.GripperGoTargetPos(gripperName, position, speed, torque, 60);
        protected bool LAInitTipPickUpSpeedCfg_ssmo(AxesComp axes, string axisName, int mode, int speed, float acc, float dec, float t1, float t2) => axes.SetSpeed(axisName, speed);
        protected bool ChangeAxisSpeedTest(AxesComp axes, string axisName, int speed) => axes.SetSpeed(axisName, speed);

        /// <summary>Lifts the other height axes of arm 1 to their home (0) while a coating wipe runs.</summary>
        protected void MoveZToAxisSafePosition(CoatingMParamSH param)
        {
            AxisSet set = _axesComp?.GetAxisSet(1);
            if (set != null) _axesComp.HomeMove(set.GetOtherHeightAxisNames);
        }

        /// <summary>Parks the arm's gripper Z axis at 0 while a measurement runs.</summary>
        protected HxResult MeasureAssistMove(AxisSet robot)
        {
            bool ok = robot.GripperZAxisName == null || _axesComp.MoveAbsSingleSync(robot.GripperZAxisName, 0f, 100);
            return new HxResult { Information = nameof(MeasureAssistMove), Result = ok ? ResultType.Success : ResultType.Fail };
        }

        /// <summary>Checks that the two arms still hold the tips they mill with.</summary>
        protected HxResult ChkAndMillTip(int armId1, int armId2, int tipIndex1, int tipIndex2, CancellationTokenSource cts)
        {
            var names = new[] { _axesComp.GetAxisSet(ArmIds.FindIndex(a => a == armId1) + 1)?.Tips.ElementAtOrDefault(tipIndex1),
                                _axesComp.GetAxisSet(ArmIds.FindIndex(a => a == armId2) + 1)?.Tips.ElementAtOrDefault(tipIndex2) };
            bool ok = names.All(n => n != null) && _tipsComp.CheckTipMound(names, true, out bool all) && all;
            return new HxResult { Information = nameof(ChkAndMillTip), Result = ok ? ResultType.Success : ResultType.Fail, AlarmInfo = ok ? null : nameof(ChkAndMillTip) };
        }

        #endregion

        #region watchers beside a job (they run until the job cancels them)

        protected void WaitInterruptSignal(CancellationToken token) => HandleInterruptCammand(token);
        protected void StopMachine(CancellationToken token) => HandleInterruptCammand(token);
        protected void ListenInterruptCammand(CancellationToken token) => HandleInterruptCammand(token);
        protected void RunIndicator(CancellationToken token) => token.WaitHandle.WaitOne();
        protected void ReportMotion(CancellationToken token) => token.WaitHandle.WaitOne();
        protected void MonitorCoating(CoatingMParamWH param, CancellationToken token) => token.WaitHandle.WaitOne();
        protected void RespChecksAsync(CancellationTokenSource cts) => cts.Token.WaitHandle.WaitOne();
        protected void CheckInterruptAndEmergencyStopThread() => WaitPause();
        protected void CheckInterruptSignal() => WaitPause();
        protected void RefreshPosition() => UpdateAxesPosSignal();
        protected void CleanInterruptSingle(int[] channels) => ResetInterruptSignal();
        protected void move2safforTubeBox() => WriteLog(nameof(move2safforTubeBox));
        protected void tipNotPickUpRunCancel() => WriteLog(nameof(tipNotPickUpRunCancel));

        /// <summary>Logs whether the coating rod is still on the arm.</summary>
        protected void CheckTipIsPickup(CoatingMParam param, Point basePoint)
        {
            AxisSet set = _axesComp?.GetAxisSet(ArmIds.FindIndex(a => a == param.Arm) + 1);
            bool ok = set != null && _tipsComp.CheckTipMound(set.Tips, true, out bool all) && all;
            WriteLog($"{nameof(CheckTipIsPickup)} {ok}");
        }

        protected CancellationToken GetAxisStopingToken(CancellationTokenSource cts) => cts.Token;
        protected void CancelAxisMoveAndEmergencyStopToken(CancellationTokenSource cts) => cts.Cancel();
        protected void CancelTask(CancellationTokenSource cts) => cts.Cancel();
        protected void StopCheckMoveTimeout(CancellationTokenSource cts) => cts.Cancel();
        protected void DisposeToken(CancellationTokenSource cts) { cts.Cancel(); cts.Dispose(); }
        protected void WaitThreadExit(Task task) => task?.Wait();
        protected void TaskWait(Task task) => task?.Wait();

        #endregion

        #region Choice, Coating and DistanceMeasure

        /// <summary>Pick depth the Choice job set last; the pick moves use it.</summary>
        protected float cultureDishPickVel;

        /// <summary>The emergency-stop watcher beside a Choice job is the interrupt handler loop.</summary>
        protected void CheckEMGStop(CancellationToken token) => HandleInterruptCammand(token);

        protected void SetCultureDishPickVel(float pickDepth)
        {
            cultureDishPickVel = pickDepth;
            WriteLog($"SetCultureDishPickVel {pickDepth}");
        }

        #endregion
    }
}
