using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using DriverLibrary;
using DriverManager;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    /// <summary>
    /// The members the tip and liquid jobs of MachineBase (LoadTip, UnloadTip, Aspirate, Dispense,
    /// Mix and the ADP moves) call but no part declares: the dispense parameter readers, the
    /// single-axis move helpers, the Mix messages (each returns its own name, as the message tables
    /// do) and the task and log helpers of those jobs.
    /// </summary>
    public partial class MachineBase
    {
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

        /// <summary>Runs the mix for Para with the overload of its parameter type; other types are refused.</summary>
        protected virtual HxResult Mix()
        {
            switch (Para)
            {
                case MixMParam p: return Mix(p);
                case MixMParamSH p: return Mix(p);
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
    }
}
