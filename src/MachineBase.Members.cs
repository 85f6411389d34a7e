
using DriverLibrary;
using DriverManager;
using Newtonsoft.Json;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using System;

namespace DriverLib.Engine
{
    public partial class MachineBase
    {
        /// <summary>The plate gripper is the gripper unit registered as "Gripper".</summary>
        protected GrippersComp _gripperPlateComp => _grippersComp;

        /// <summary>Backing fields of TeachLabwareName and ReplacePlateNo.</summary>
        private string zDAal2xfCb;
        private System.Collections.Generic.Dictionary<int, int> jTkaRZlUo7;

        /// <summary>Subscribers to the device alarms and to the IO signal changes the machine has handled.</summary>
        private DriverLibrary.AlarmEventHandler cyWA6Ckgm;
        private SignalChangedEventHandler HsnnWKtAg;
        public event DriverLibrary.AlarmEventHandler AlarmEvent { add => cyWA6Ckgm += value; remove => cyWA6Ckgm -= value; }
        public event SignalChangedEventHandler SignalChangedEvent { add => HsnnWKtAg += value; remove => HsnnWKtAg -= value; }

        /// <summary>The gripper LoadTip works with.</summary>
        protected const string AXIS_NAME_GRIPPER = "Gripper";

        /// <summary>Prefix of the LoadTip result text.</summary>
        protected string LoadTipInfo => nameof(LoadTipInfo);

        /// <summary>The last Home parameter.</summary>
        protected HomeMParam globalHomeConfig;

        /// <summary>The last operator message (homing result, pending interrupt).</summary>
        public string OrtmgrMsg { get; set; }

        /// <summary>Raised with the result of each homing run (InterruptBus.HomeState).</summary>
        public event Action<InterruptBus, HxResult> InterruptBusEvent;

        /// <summary>Host callback for engine messages.</summary>
        public Action<object> UICallBack { get; set; }

        /// <summary>Axis positions and IO states read by the polling loop while homing.</summary>
        public ConcurrentDictionary<string, float> AxesPosSignal { get; } = new ConcurrentDictionary<string, float>();
        public ConcurrentDictionary<string, float> ActualAxesVels { get; } = new ConcurrentDictionary<string, float>();
        public ConcurrentDictionary<string, bool> OtherData { get; } = new ConcurrentDictionary<string, bool>();

        protected string NotInitializedMessage() => nameof(NotInitializedMessage);

        /// <summary>Model-specific loading after the components are wired; the base machine has none.</summary>
        protected virtual HxResult ModelLoad() => new HxResult { Information = nameof(ModelLoad), Result = ResultType.Success };

        /// <summary>The pause watcher is the interrupt handler loop.</summary>
        protected void TaskForPause(CancellationToken token) => HandleInterruptCammand(token);

        /// <summary>Answers a pending pause while a move is running.</summary>
        protected void WaitPause()
        {
            if (pause_signal.WaitOne(0))
                responsed_signal.Set();
        }

        protected void Pause() => WaitPause();

        protected void LogInformation(string message) => Trace.WriteLine(message);

        /// <summary>Text lookup: like the message tables it returns the key it is given.</summary>
        protected string Str(string key) => key;

        /// <summary>The watcher beside a move is the interrupt handler loop.</summary>
        protected void TaskWorking(CancellationToken token) => HandleInterruptCammand(token);

        /// <summary>Prefix of the in-position input of each arm (the arm index is appended).</summary>
        protected string ARMInPositionDI { get; set; } = nameof(ARMInPositionDI);

        protected void Output(string message) => Trace.WriteLine(message);

        /// <summary>Highest Z1 (spinner) position at which the gripper stays clear: its safe height.</summary>
        protected float GetZ1SafePos(HXGripper gripper) => gripper?.SafeHeight ?? 0f;

        /// <summary>Runs beside UnloadTip until the call ends; it waits for the cancel UnloadTip sends in finally.</summary>
        protected void MonitorUnloadTip(UnloadTipsMParam param, CancellationToken token) => token.WaitHandle.WaitOne();

        /// <summary>Runs beside LoadTip until the call ends; it waits for the cancel LoadTip sends in finally.</summary>
        protected void LoadTipFallback(LoadTipsMParam param, CancellationTokenSource token) => token.Token.WaitHandle.WaitOne();

        public void WriteLog(string message, LogLevel level = LogLevel.Info) => Trace.WriteLine($"[{level}] {message}");

        public void WriteLine(string message, LogLevel level = LogLevel.Info) => WriteLog(message, level);

        /// <summary>Recovery after an engine exception: stops every axis of the shuttle run.</summary>
        protected void HandleException(CancellationToken token, CoatingMParam param)
        {
            _axesComp?.StopMoveAll();
            WriteLog("HandleException", LogLevel.Warn);
        }

        protected string GetLogMessage(HxResult result) => Newtonsoft.Json.JsonConvert.SerializeObject(result);

        /// <summary>Transfer type 1: turns the gripper to the parameter's angle.</summary>
        protected HxResult HandSwing(GripTransportMParam param)
        {
            var result = new HxResult { Information = nameof(HandSwing), Result = ResultType.Fail };
            if (_grippersComp == null || !_grippersComp.MoveRotate(1, param.angleVal, (int)param.gripRotateSpeed, 0f, 60))
                return result;
            result.Result = ResultType.Success;
            return result;
        }

        /// <summary>Transfer type 2: moves the gripper up or down to the parameter's Z.</summary>
        protected HxResult HandUpOrDown(GripTransportMParam param)
        {
            var result = new HxResult { Information = nameof(HandUpOrDown), Result = ResultType.Fail };
            if (_grippersComp == null || !_grippersComp.AbsoluteHubMove(GripperName(), param.zAxisVal, (int)param.gripSpeed, 0, 60))
            {
                result.AlarmInfo = HxResources.GetText("OperationFailed");
                return result;
            }
            result.Result = ResultType.Success;
            return result;
        }

        /// <summary>The gripper axis home and alarm reset are the single-axis home and alarm reset.</summary>
        protected HxResult GripperAxisHome(string axisName) => AxisHome(axisName);
        protected HxResult GripperAxisAlarmReset(string axisName) => AxisAlarmReset(axisName);

        #region Home helpers

        /// <summary>The axis that plays the given role on arm 1 (roles and names come from the axis set in config).</summary>
        protected string AxisRole(string role)
        {
            AxisSet set = _axesComp?.GetAxisSet(1);
            return set != null && set.Roles.TryGetValue(role, out string name) ? name : role;
        }

        protected string XName() => AxisRole("X");
        protected string YName() => AxisRole("Y");
        protected string ZName() => AxisRole("Z");
        protected string XSName() => AxisRole("XS");
        protected string PName() => AxisRole("P");
        protected string PWName() => AxisRole("PW");
        protected string SSName() => AxisRole("SS");
        protected string OtherZName() => AxisRole("OtherZ");
        protected string ShakingName() => AxisRole("Shaking");
        protected string GripperName() => AxisRole("Gripper");

        protected string GetZAxis(int armId) => _axesComp?.GetAxisSet(armId)?.Z;
        protected string GetPAxis(int armId) => _axesComp?.GetAxisSet(armId)?.S;
        protected string GetGripperName(int armId) => _axesComp?.GetAxisSet(armId)?.Gripper;
        protected HXAxis GetGripperAxis(int armId)
        {
            AxisSet set = _axesComp?.GetAxisSet(armId);
            return set?.GetAxis(set.GripperAxisName);
        }

        protected void SetCurrentMoveAxisNamesOfGripper(string axisName) => SetCurrentMoveAxisNamesOfGripper(new[] { axisName });

        protected bool HomeAxes(params string[] names) => _axesComp.HomeMove(names);

        protected bool ExistsTakePlate(HXGripper gripper) => gripper != null && gripper.IsHolding;

        /// <summary>Starts a Home result; false (with the connection text) when the machine is not connected.</summary>
        protected bool CheckConnected(out HxResult result)
        {
            result = new HxResult() { Information = "Home", Result = ResultType.Fail };
            if (!Connected)
            {
                result.AlarmInfo = GetConnectInfo();
                return false;
            }
            return true;
        }

        protected void UpdateAxesPosSignal()
        {
            if (_axesComp == null) return;
            foreach (HXAxis axis in _axesComp.Axes)
                AxesPosSignal[axis.Name] = axis.Position;
        }

        protected void UpdateOtherData()
        {
            if (_axesComp == null) return;
            foreach (var io in _axesComp.IO.ToArray())
                OtherData[io.Key] = io.Value;
        }

        /// <summary>Moves land at once, so no axis is ever moving between polls.</summary>
        protected void UpdateActualAxesVels()
        {
            if (_axesComp == null) return;
            foreach (HXAxis axis in _axesComp.Axes)
                ActualAxesVels[axis.Name] = 0f;
        }

        public HxResult Interrupt(InterruptBus bus, bool isImmediatelyPause, double timeoutSeconds) => Interrupt((int)bus, isImmediatelyPause, timeoutSeconds);

        protected void Interrupt(InterruptBus bus, HxResult state) => InterruptBusEvent?.Invoke(bus, state);

        protected string HomeNullParam() => nameof(HomeNullParam);
        protected string NotInitializeOpt() => nameof(NotInitializeOpt);
        protected string InEMGStopInfo() => nameof(InEMGStopInfo);
        protected string HomeFail() => nameof(HomeFail);
        protected string OpsFail(NameOps ops, string names) => $"{nameof(OpsFail)}:{ops}:{names}";
        protected string HomeFail_GripMove() => nameof(HomeFail_GripMove);
        protected string HomeFail_DownTakePlateFail() => nameof(HomeFail_DownTakePlateFail);
        protected string HomeFail_ResetGripZPos() => nameof(HomeFail_ResetGripZPos);
        protected string HomeFail_GripperHomeFail(string gripper) => $"{nameof(HomeFail_GripperHomeFail)}:{gripper}";
        protected string HBDropTipsFail() => nameof(HBDropTipsFail);
        protected string SetMachineModeFail() => nameof(SetMachineModeFail);

        #endregion
    

        #region gripper moves and alarm resets (MachineBase.ADPAlarmResetAndGripperMoves.cs)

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
        /// <summary>Answers interrupt commands until the token is cancelled or its source disposed: DistanceMeasure
        /// disposes the source, then waits for this listener.</summary>
        protected void ListenInterruptCammand(CancellationToken token)
        {
            using var listening = new CancellationTokenSource();
            Task handler = Task.Run(() => HandleInterruptCammand(listening.Token));
            try { while (!token.WaitHandle.WaitOne(100)) { } } catch (ObjectDisposedException) { }
            listening.Cancel();
            handler.Wait();
        }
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
    

        #region ADP moves (MachineBase.35)

        protected void ConsoleProcInf(string message) => Trace.WriteLine(message);

        /// <summary>Ends the e-stop wait of one command.</summary>
        protected void ShutDownSemaphore(CancellationTokenSource cts) => cts?.Cancel();

        /// <summary>Waits for a side task that has been cancelled, then releases it.</summary>
        protected void DisposeTask(Task task)
        {
            try { task.Wait(); } catch (AggregateException) { }
            task.Dispose();
        }

        /// <summary>Name of the servo e-stop output in the motion card's IO list.</summary>
        protected const string DOUT_SRV_ESTOP = "DOUT_SrvEStop";

        /// <summary>Switches the servo e-stop output; false when the card does not list it.</summary>
        protected bool SetDOUTSrvEStop(bool on) => _axesComp != null && _axesComp.SetIO(DOUT_SRV_ESTOP, on);

        #endregion

        #region Aspirate (MachineBase.24)

        /// <summary>The liquid system (pump and light chart); the base machine registers none.</summary>
        protected LiquidSystemComp _liquidSystemComp;

        /// <summary>The axis as it stands now (its Position is the commanded position).</summary>
        protected HXAxis GetAxisCurrentStatus(HXAxis axis) => axis;

        #endregion

        #region Dispense (MachineBase.22): readers of DispenseMParam

        private static float DispenseX(DispenseMParam p) => p.xAxisVal;
        private static float DispenseY(DispenseMParam p) => p.yAxisVal;
        /// <summary>Retract (travel) height above the well.</summary>
        private static float r_travel(DispenseMParam p) => p.zAxisVal;
        /// <summary>Height the tip is lowered to for dispensing.</summary>
        private static float single_tip_travel(DispenseMParam p) => p.wellzAxisVal;
        private static float single_tip_up_pos(DispenseMParam p) => p.mixzAxisVal;
        private static float single_tip_down_pos(DispenseMParam p) => p.wellBottomzAxisVal;
        private static float DispenseDistance(DispenseMParam p) => p.pAxisVal;
        private static bool HasMoveAxisYOnly(DispenseMParam p) => p.enableVolumeToNull;
        private static bool NeedPreTravelCalc(DispenseMParam p) => p.isBeforeAir;
        private static float PreTravel(DispenseMParam p) => p.beforeAirpAxisVal;
        private static bool NeedSpeedUpCalc(DispenseMParam p) => p.isAfterAir;
        private static float PreSpeedup(DispenseMParam p) => p.afterAirpAxisVal;
        private static float DisA(DispenseMParam p) => p.dispenseSpeed;
        private static float DisB(DispenseMParam p) => p.dispenseAcceleration;
        private static float DisC(DispenseMParam p) => p.dispenseDeceleration;
        private static float DisSpeed(DispenseMParam p) => p.dispenseEnterSpeed;
        private static float UpSpeed(DispenseMParam p) => p.dispenseOutSpeed;
        private static int DisDelay(DispenseMParam p) => p.dispenseDelay;
        private static bool HasRetractTipDis(DispenseMParam p) => p.isKnockWall;
        private static int R_Tip_Action(DispenseMParam p) => p.knockDirection;
        private static float R_Tip_Speed(DispenseMParam p) => p.knockSpeed;
        private static int R_Tip_Delay(DispenseMParam p) => p.knockWallDelay;
        private static float R_Tip_Dis(DispenseMParam p) => p.knockWellzAxisVal;
        private static float R_Tip_Z_Dist(DispenseMParam p) => p.knockWellxOryAxisVal;
        private static bool HasSuckTipAction(DispenseMParam p) => p.isMix;
        private static int SuckTimes(DispenseMParam p) => p.mixCount;
        private static float SuckVolume(DispenseMParam p) => p.mixvolume;
        private static int type_sc(DispenseMParam p) => p.mixAspiratePositionValue;
        private static float sytd1_distance(DispenseMParam p) => p.mixAspirateDistance;
        private static int type_sytd2(DispenseMParam p) => p.mixDispensePositionValue;
        private static float sytd2_distance(DispenseMParam p) => p.mixDispenseDistance;
        private static float nutationDisB(DispenseMParam p) => p.mixAspirateSpeed;
        private static float DisBaseVolume(DispenseMParam p) => p.mixDispenseSpeed;

        /// <summary>X beyond which the gripper must be moved aside before a dispense (its safe X).</summary>
        private static float RestoreDisA(HXGripper gripper) => gripper.SafePosX;
        /// <summary>Gripper X axis position while it is moved aside.</summary>
        private static float GetRestoreDisA(HXGripper gripper) => gripper.SafePosX;
        /// <summary>Jaw position while the gripper is moved aside.</summary>
        private static float GripperRestorePos(HXGripper gripper) => gripper.MoveRange[0];

        /// <summary>Runs beside Dispense until the call ends; Dispense cancels it in finally.</summary>
        private void FinishDisThreadFun(DispenseMParam param, CancellationToken token) => token.WaitHandle.WaitOne();

        protected bool MoveOneAxisToTarget(AxesComp comp, string axisName, float target, int speed, bool wait, int timeoutSeconds)
            => comp.Move(axisName, target, speed, true, timeoutSeconds);

        protected bool MoveTwoAxisToTarget(AxesComp comp, string xName, string yName, float x, float y, int speed, bool wait)
            => comp.MoveToXY(xName, yName, x, y, speed, wait);

        protected bool MoveOneAxisSyncDistance(AxesComp comp, string axisName, float distance, int speed, bool wait)
            => comp.MoveRelSingleSync(axisName, distance, speed, wait);

        protected bool MoveOneGripperToTarget(GrippersComp comp, string gripperName, float target, int speed, float timeOut, int releaseForce)
            => comp.Move(gripperName, target, speed, timeOut, releaseForce);

        #endregion

        #region LoadTip and Aspirate with the WH parameters (MachineBase.25, .27, .28)

        protected void writeLog(string message) => Trace.WriteLine(message);

        /// <summary>Height the pick first goes to, relative to each seat height, before the slow press.</summary>
        protected float TipPicZTransitValue { get; set; } = -10f;

        /// <summary>The seat of tip <paramref name="index"/> when tip 1 sits at <paramref name="first"/> (channel offsets of the tips unit).</summary>
        protected Point3D tipsMLocationDict(Point3D first, int index) => _tipsComp.AbsToolCaliPosToAbsToolMechPos(first, index);

        /// <summary>Present height of channel <paramref name="channel"/> (1-based) of the first arm.</summary>
        protected float AxisFixZ(int channel)
        {
            string[] tips = _axesComp.GetAxisSet(1)?.Tips ?? new string[0];
            return channel >= 1 && channel <= tips.Length ? _tipsComp.GetAxis(tips[channel - 1])?.Position ?? 0f : 0f;
        }

        /// <summary>Watchers that run beside a pick or aspirate: they answer pause and stop requests until cancelled.</summary>
        protected void MonitorSignal() => WaitPause();
        protected void MonitorInterruptSignal(CancellationToken token) => TaskWorking(token);
        protected void CheckInterruptSignal(CancellationToken token) => TaskWorking(token);

        #endregion

        #region UnloadTip with the WH and SH parameters (MachineBase.34, MachineBase.UnloadTip)

        protected void Info(string message) => Trace.WriteLine(message);
        protected readonly LogWriter logger = new LogWriter();

        /// <summary>The labware the machine works on, written to the history with each unload.</summary>
        protected string currentHXLab = string.Empty;

        /// <summary>An axis of the motion card or of the tips unit by name.</summary>
        protected HXAxis isAxisByName(string name) => _axesComp.FindAxis(name) ?? _tipsComp.FindAxis(name);

        /// <summary>The seat of tip board position <paramref name="position"/> when position 1 is at <paramref name="first"/>.</summary>
        protected Point3D GetABoardPoint3D(Point3D first, int position) => _tipsComp.AbsToolCaliPosToAbsToolMechPos(first, position);

        /// <summary>Where tip <paramref name="tipId"/> of the arm stands when tip 1 is at <paramref name="first"/>.</summary>
        protected Point3D GetTipPosition(AxisSet arm, Point3D first, int tipId) => arm.GetTipPoint(first, tipId);

        /// <summary>The tips the load position holds: one per channel of the first arm.</summary>
        protected (int[] TipIds, int Arm) LoadPosition => (Enumerable.Range(1, _axesComp.GetAxisSet(1)?.Tips.Length ?? 0).ToArray(), 1);

        protected const string DefaultMessageSplitString = ";";

        /// <summary>Watcher beside an unload: answers pause and stop requests until cancelled.</summary>
        protected void ExceptionHandling() => WaitPause();
        protected void CancelToken(CancellationTokenSource cts) => cts?.Cancel();
        protected Task CloseTask(Task task) => task.ContinueWith(t => t.Dispose());

        protected string GetAlarmInfo_EquipmentUnSupportFunc() => nameof(GetAlarmInfo_EquipmentUnSupportFunc);
        protected string GetAlarmInfo_ZSafePosMoveFail() => nameof(GetAlarmInfo_ZSafePosMoveFail);
        protected string GetAlarmInfo_ScanAxisInZeroFail() => nameof(GetAlarmInfo_ScanAxisInZeroFail);
        protected string GetAlarmInfo_GripperExecuteFail() => nameof(GetAlarmInfo_GripperExecuteFail);
        protected string GetAlarmInfo_FullTrayZPosMoveFail() => nameof(GetAlarmInfo_FullTrayZPosMoveFail);
        protected string GetAlarmInfo_SelectArmMoveFail() => nameof(GetAlarmInfo_SelectArmMoveFail);
        protected string GetAlarmInfo_UnloadTipActionFail() => nameof(GetAlarmInfo_UnloadTipActionFail);
        protected string GetAlarmInfo_DropTipFail() => nameof(GetAlarmInfo_DropTipFail);

        #endregion

        #region LoadTip with the SH parameters (MachineBase.Taskss.LoadTip)

        /// <summary>Prefix of the SH pick-up alarms: the model that answered.</summary>
        protected string GetAlarmhead() => Model + ":";

        /// <summary>Where deck (channel) <paramref name="deck"/> picks: the source point moved by the channel's place on the arm, at that deck's Z.</summary>
        protected Point3D ConvertSHTipPos(int armId, int startArea, int areaType, int resultArea, int deck, float[] heights, Point3D source)
        {
            AxisSet arm = _axesComp.GetAxisSet(ArmIds.FindIndex(id => id == armId) + 1);
            Point3D point = arm != null ? arm.GetTipPoint(source, deck) : source;
            return new Point3D(point.X, point.Y, heights[Math.Min(deck, heights.Length) - 1], point.R);
        }

        /// <summary>Before XY travel every Z of the arm rises to zero (its top).</summary>
        protected bool MoveArmToInitial(List<AxisPos> axes) => _tipsComp.LiftTipByZero(2, 10000, false);

        #endregion

        #region Aspirate with the SH parameters (MachineBase.Aspirate)

        /// <summary>Waits the delay (ms) a step asks for after it.</summary>
        protected void WaitDelay(int milliseconds) { if (milliseconds > 0) Thread.Sleep(milliseconds); }
        protected void ReleaseToken(CancellationTokenSource cts) => cts?.Cancel();
        protected void TaskFinishNicely(Task task) { try { task.Wait(); } catch (AggregateException) { } }

        /// <summary>Watcher beside the SH aspirate: answers pause and stop requests.</summary>
        protected void CheckTipAxisInDangerPos() => WaitPause();

        protected string GetAlarmMsg(string key) => MessageLookup.Get(key);
        protected string GetEmergencyInfo() => nameof(GetEmergencyInfo);

        #endregion

        #region Dispense with the WH parameters (MachineBase.23)

        protected string GetLangTextByKey(string key) => MessageLookup.Get(key);
        protected Point3D GetTipPoint(AxisSet arm, Point3D first, int tip) => arm.GetTipPoint(first, tip);

        /// <summary>Watchers beside a dispense: they answer pause and stop requests until cancelled.</summary>
        protected void DispenseMonitor(DispenseMParamWH param, CancellationToken token) => TaskWorking(token);
        protected void DispenseMonitor(DispenseMParamSH param, CancellationToken token) => TaskWorking(token);

        protected void OnDebugNotify(string message) => Trace.WriteLine(message);

        protected string GetArmIdNotValidInfo() => nameof(GetArmIdNotValidInfo);
        protected string GetDispenseFailInfo() => nameof(GetDispenseFailInfo);
        protected string GetDispenseInfoText() => nameof(GetDispenseInfoText);
        protected string GetEmgInfo() => nameof(GetEmgInfo);
        protected string GetExceedTipMaxVolumeInfo() => nameof(GetExceedTipMaxVolumeInfo);
        protected string GetGripperClampFailInfo() => nameof(GetGripperClampFailInfo);
        protected string GetGripperRotateFailInfo() => nameof(GetGripperRotateFailInfo);
        protected string GetGripperYMoveFailInfo() => nameof(GetGripperYMoveFailInfo);
        protected string GetGripperZHomeFailInfo() => nameof(GetGripperZHomeFailInfo);
        protected string GetHomeInfo() => nameof(GetHomeInfo);
        protected string GetInitInfo() => nameof(GetInitInfo);
        protected string GetMixAspirateFailInfo() => nameof(GetMixAspirateFailInfo);
        protected string GetMixDispenseFailInfo() => nameof(GetMixDispenseFailInfo);
        protected string GetMixMoveFailInfo() => nameof(GetMixMoveFailInfo);
        protected string GetParamErrorInfo() => nameof(GetParamErrorInfo);
        protected string GetSafeZInvalidInfo() => nameof(GetSafeZInvalidInfo);
        protected string GetSetMixSpeedFailInfo() => nameof(GetSetMixSpeedFailInfo);
        protected string GetSetSpeedFailInfo() => nameof(GetSetSpeedFailInfo);
        protected string GetTipMountCheckInfo() => nameof(GetTipMountCheckInfo);
        protected string GetTipVolumeNotEnoughInfo() => nameof(GetTipVolumeNotEnoughInfo);
        protected string GetTouchOffXMoveFailInfo() => nameof(GetTouchOffXMoveFailInfo);
        protected string GetTouchOffXReturnFailInfo() => nameof(GetTouchOffXReturnFailInfo);
        protected string GetTouchOffYMoveFailInfo() => nameof(GetTouchOffYMoveFailInfo);
        protected string GetTouchOffYReturnFailInfo() => nameof(GetTouchOffYReturnFailInfo);
        protected string GetTouchOffZMoveFailInfo() => nameof(GetTouchOffZMoveFailInfo);
        protected string GetUnSupportModelInfo() => nameof(GetUnSupportModelInfo);
        protected string GetVolumeInvalidInfo() => nameof(GetVolumeInvalidInfo);
        protected string GetXYMoveFailInfo() => nameof(GetXYMoveFailInfo);
        protected string GetZMoveFailInfo() => nameof(GetZMoveFailInfo);
        protected string GetZRiseFailInfo() => nameof(GetZRiseFailInfo);

        #endregion

        #region UnloadTips, Coatingup (MachineBase.46)

        /// <summary>Interrupt handlers of the running jobs, by arm.</summary>
        protected readonly InterruptRegistry interrupt = new InterruptRegistry();

        #endregion

        #region Messages of the tip and liquid jobs (each returns its key, as the message tables do)

        protected string GetLanguageInfo(int code) => MessageLookup.Get(code.ToString());
        internal string Translate(int code) => MessageLookup.Get(code.ToString());
        internal string Translate(ErrorCodeTableConst code) => MessageLookup.Get(code.ToString());
        public string this[string key] => MessageLookup.Get(key);

        #endregion

        #region Mix (MachineBase.6, MachineBase.7)

        protected void LXMsgInfo(string message) => Trace.WriteLine(message);

        /// <summary>A channel Z is at a safe moving height when it stands at or above it (Z grows downwards).</summary>
        protected bool IsSafeMovingHeight(HXAxis axis, float safeHeight) => axis != null && axis.Position <= safeHeight;

        /// <summary>The parameter of the mix run by Mix().</summary>
        protected object Para { get; set; }

        /// <summary>Runs the mix for Para with the overload of its parameter type; other types are refused.
        /// The WH mix runs the mix routine once per channel, at the well point plus the channel's offset,
        /// from the safe height (base z) down to the channel's z; it stops at the first channel that fails.
        /// A parameter it can't read (no channels or z, a channel with no offset) ends in the Fail result.</summary>
        protected virtual HxResult Mix()
        {
            switch (Para)
            {
                case MixMParam p: return Mix(p);
                case MixMParamSH p: return Mix(p);
                case MixMParamWH p:
                    HxResult channelResult = null, fail = new HxResult { Information = "Mix" + Para, Result = ResultType.Fail };
                    try
                    {
                        int[] channels = (int[])GetMixWHChannelId(p);
                        for (int i = 0; i < channels.Length && (channelResult == null || channelResult.Result == ResultType.Success); i++)
                        {
                            Point3D offset = _tipsComp.ChannelPosOffset["A" + channels[i]];
                            channelResult = Mix(new MixMParam
                            {
                                armId = GetMixWHArmId(p), xAxisVal = GetMixWHX(p) + offset.X, yAxisVal = GetMixWHY(p) + offset.Y,
                                zAxisVal = GetMixWHBaseZ(p), wellzAxisVal = GetMixWHWellZ(p), wellBottomzAxisVal = ((float[])GetMixWHZ(p))[i],
                                mixvolume = GetMixWHVolume(p), mixCount = GetMixWHCount(p), beforeAirpAxisVal = GetMixWHBeforeAirZ(p), isSurvey = GetMixWHIsSurvey(p),
                                mixAspiratePositionValue = GetMixWHAspiratePosition(p), mixAspirateDistance = GetMixWHAspirateDistance(p), mixAspirateSpeed = GetMixWHAspirateSpeed(p),
                                mixDispensePositionValue = GetMixWHDispensePosition(p), mixDispenseDistance = GetMixWHDispenseDistance(p), mixDispenseSpeed = GetMixWHDispenseSpeed(p),
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        // As the WH jobs' catch blocks: the exception text becomes the alarm of the Fail result.
                        fail.AlarmInfo = ex.ToString();
                        return fail;
                    }
                    return channelResult ?? fail;
                default: return new HxResult { Information = "Mix" + Para, AlarmInfo = MixMachineModelIlleagl, Result = ResultType.Fail };
            }
        }


        protected readonly LogWriter _log = new LogWriter();

        /// <summary>The text of a parameter or result for the log.</summary>
        protected static string Information(object value) => JsonConvert.SerializeObject(value);

        protected void CancelActionTask(CancellationTokenSource cts) => cts?.Cancel();

        protected string NotInitialzed => nameof(NotInitialzed);
        protected string MixMachineModelIlleagl => nameof(MixMachineModelIlleagl);
        protected string MixNotPerfomedHome => nameof(MixNotPerfomedHome);
        protected string MixGlobalEMControlActive => nameof(MixGlobalEMControlActive);
        protected string MixNotDefineTheArmAxisSetFromXmlFile => nameof(MixNotDefineTheArmAxisSetFromXmlFile);
        protected string MixCurveMixStartDepthIlleagal => nameof(MixCurveMixStartDepthIlleagal);
        protected string MixMixCyclesVolumeIlleagal => nameof(MixMixCyclesVolumeIlleagal);
        protected string MixWAxisPositionIlleagal => nameof(MixWAxisPositionIlleagal);
        protected string MixCheckWAxisTipFailed => nameof(MixCheckWAxisTipFailed);
        protected string MixZAxetGotoZeroFailed => nameof(MixZAxetGotoZeroFailed);
        protected string MixMoveWAxetToTipThrowInNull => nameof(MixMoveWAxetToTipThrowInNull);
        protected string MixMoveMainHandXAxetToZeroFailed => nameof(MixMoveMainHandXAxetToZeroFailed);
        protected string MixMoveWAxetToPlateTemperatureHeightHasProblem => nameof(MixMoveWAxetToPlateTemperatureHeightHasProblem);
        protected string MixMoveMainHandGAxetToPlateScateHeightFailed => nameof(MixMoveMainHandGAxetToPlateScateHeightFailed);
        protected string MixMoveXYMotorFailed => nameof(MixMoveXYMotorFailed);
        protected string MixSetTipSpaceError => nameof(MixSetTipSpaceError);
        protected string MixAspiratePreSuckingMixFailed => nameof(MixAspiratePreSuckingMixFailed);
        protected string MixMoveZMotorToPreSuckingPositionFailed => nameof(MixMoveZMotorToPreSuckingPositionFailed);
        protected string MixAspirateMoreSuckingMixFailed => nameof(MixAspirateMoreSuckingMixFailed);
        protected string MixMoveZMotorToPressBottomPositionFailed => nameof(MixMoveZMotorToPressBottomPositionFailed);
        protected string MixWithdrawMoveToEjectTipPositionFailed => nameof(MixWithdrawMoveToEjectTipPositionFailed);

        #endregion
    
    

        public virtual bool Load(string plcDllPath, string equipment, string visionName = null)
        {
            return !string.IsNullOrEmpty(plcDllPath) && File.Exists(plcDllPath);
        }

        public virtual bool Reset()
        {
            isHome = false;
            return true;
        }

        public virtual ResponseMessage<int> Gripper_OutToHome(MParam param) => NoGripperHead(nameof(Gripper_OutToHome));

        public virtual ResponseMessage<int> ResetGripPosition(MParam param) => NoGripperHead(nameof(ResetGripPosition));

        public virtual ResponseMessage<int> MixTip(MParam param) => NoGripperHead(nameof(MixTip));

        public virtual ResponseMessage<int> LoadTipHead(MParam param) => NoGripperHead(nameof(LoadTipHead));

        private static ResponseMessage<int> NoGripperHead(string job) =>
            new ResponseMessage<int>() { Done = false, ErrorCode = -1, ErrorMessage = $"{job} error,this machine has no gripper head" };
    

        /// <summary>True when the mix parameters can't be run: no channel enabled, or fewer Z
        /// positions than enabled channels (MachineT400.Mix reads zpos[c] for each enabled channel).</summary>
        protected bool Check_Mix(MixMParamSH param)
            => param == null || param.desenable == null || param.desenable.Length == 0
               || param.zpos == null || param.zpos.Length < param.desenable.Length;
    
    

        /// <summary>
        /// Builds and runs the machine's action sequence (the scan of the product under the camera).
        /// The base machine has none; a model with a scan overrides it.
        /// </summary>
        public virtual void ExcuteActions() { }
    
    }

    /// <summary>
    /// The members the other parts of MachineBase call but no part declares: axis names of the
    /// arm (read from the arm's axis set in the model's config), the Home/HomeZ messages (each
    /// returns its own name, as the message tables do), the polling and pause helpers and the
    /// engine log.
    /// </summary>

    /// <summary>
    /// The members the gripper, Choice, Coating and DistanceMeasure parts of MachineBase call but no
    /// part declares: the arm's axis names (read from the arm's axis set in the model's config), the
    /// messages (each returns its own name, as the message tables do) and small move helpers.
    /// </summary>

    /// <summary>
    /// The members the tip and liquid jobs of MachineBase (LoadTip, UnloadTip, Aspirate, Dispense,
    /// Mix and the ADP moves) call but no part declares: the dispense parameter readers, the
    /// single-axis move helpers, the Mix messages (each returns its own name, as the message tables
    /// do) and the task and log helpers of those jobs.
    /// </summary>

    // Base virtuals that MachineT200.11 overrides (no other MachineBase file declares them).
    // The base machine has no settings loader and no gripper head: Load only checks that the
    // settings file it is given exists, Reset drops the home state, and the gripper-head jobs
    // answer that the machine lacks them.
}
