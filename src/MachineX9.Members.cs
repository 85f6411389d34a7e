
using DriverLibrary;
using DriverManager;
using System.Linq;
using System.Threading;
using System;

namespace DriverLib.Engine
{
    public partial class MachineX9
    {
        /// <summary>The operator log the X9 jobs write their results to.</summary>
        public class OperatorLog
        {
            private readonly MachineX9 owner;
            public OperatorLog(MachineX9 owner) { this.owner = owner; }
            public void AddLog(string message) => owner.WriteLog(message);
        }

        private OperatorLog dialogs;
        protected OperatorLog _Dialogs => dialogs ?? (dialogs = new OperatorLog(this));

        /// <summary>The machine is in an error state while it is in emergency stop.</summary>
        protected bool IsErrorStatus() => isEMGStop;

        protected static bool IsInitState(AxesComp axes) => axes.IsStatusOk(out _);

        protected static string GetState(AxesComp axes) { axes.IsStatusOk(out string message); return message; }

        /// <summary>Writes a named output of the axes card.</summary>
        protected static bool go_state(AxesComp axes, string output, bool on) => axes.SetDO(output, on);
        /// <summary>The engine log of the X9 jobs.</summary>
        public class EngineLog
        {
            private readonly MachineX9 owner;
            public EngineLog(MachineX9 owner) { this.owner = owner; }
            public void Fatal(string message) => owner.WriteLog(message, LogLevel.Error);
        }

        private EngineLog engineLog;
        protected EngineLog hlog => engineLog ?? (engineLog = new EngineLog(this));

        protected static string NoConnectInstrument => nameof(NoConnectInstrument);

        /// <summary>Output that switches the X9 floodlight (its FFU is "Ffu_001").</summary>
        protected string FloodlightId = "Floodlight_001";

        protected static bool CheckDeviceIsConnect(ComponentBase component) => component.Connected;

        /// <summary>
        /// Runs beside the homing sequence: answers a pause already pending, then ends (the
        /// homing only cancels and disposes it).
        /// </summary>
        protected void Main() => WaitPause();

        // Axis names of an X9 arm, read from its axis set (config).
        protected static string[] TipAxesNames(AxisSet set) => set.Tips;
        protected static string[] PipetteAxesNames(AxisSet set) => set.Tips;
        protected static string[] ThreeAxesNames(AxisSet set) => new[] { set.X, set.Y, set.Z };
        protected static string GripAxesName(AxisSet set) => set.GripAxisName;
        protected static string GAxisName(AxisSet set) => set.GripperAxisName;
        protected static string RAxisName(AxisSet set) => set.RAxis;
        protected static string TAxisName(AxisSet set) => set.TAxisName;
        protected static string ZAxisName(AxisSet set) => set.Z;
        protected static string GripperName(AxisSet set) => set.GripperName;
        /// <summary>The gripper axis's home-side position: its lower limit.</summary>
        protected static float GripAxesPos(HXAxis axis) => axis.MinPos;
        protected static float GripAxesMinPos(HXAxis axis) => axis.MinPos;
        /// <summary>A gripper can be opened before homing when it holds nothing.</summary>
        protected static bool IsGripperReady(HXGripper gripper) => gripper != null && !gripper.IsHolding;
        /// <summary>The text of a message in the machine's language: Chinese for zh-CN, English otherwise.</summary>
        protected string L(string english, string chinese) => Language == "zh-CN" ? chinese : english;

        /// <summary>
        /// Runs beside an ADP move while pause control is on: answers a pause already pending, then
        /// ends (the job cancels it and waits for it).
        /// </summary>
        protected void CheckEStopActionTask(System.Threading.CancellationTokenSource source)
        {
            if (!source.IsCancellationRequested)
                WaitPause();
        }
    

        /// <summary>Runs beside the Choice moves: answers pause/resume/stop until the job cancels it.</summary>
        protected void MonitorChoice(ChoiceMParamSH param, CancellationTokenSource source) => HandleInterruptCammand(source.Token);

        /// <summary>After a failed arm or gripper move: stops the axes the job was moving and names them.</summary>
        protected string WaitMotStopped()
        {
            var names = currentMoveAxisNames.Union(currentMoveAxisNamesOfGripper).ToList();
            _axesComp?.StopMove(currentMoveAxisNames);
            _grippersComp?.StopMove(currentMoveAxisNamesOfGripper);
            return MessageLookup.Get(nameof(WaitMotStopped)) + ":" + string.Join(",", names);
        }

        /// <summary>After a failed channel move: stops the channel axes the job was moving and names them.</summary>
        protected string WaitTipMotStopped()
        {
            var names = currentMoveAxisNamesOfTip.ToList();
            _tipsComp?.StopMove(names);
            return MessageLookup.Get(nameof(WaitTipMotStopped)) + ":" + string.Join(",", names);
        }

        /// <summary>After a failed finger move: clears the gripper's axis alarms and names the failure.</summary>
        protected string ResetGripper()
        {
            bool reset = _grippersComp != null && _grippersComp.ResetAxisAlarm();
            return MessageLookup.Get(nameof(ResetGripper)) + ":" + (reset ? "reset" : "not reset");
        }

        /// <summary>
        /// Where channel tipId (1-based) finds its station from the start point: X and Z of the start,
        /// the channel's Y after the current spacings, and the head's base Y (the first channel's) in R.
        /// </summary>
        protected Point3D GetFindPosition(AxisSet set, int tipId, Point3D start)
        {
            var p = _tipsComp.GetTipPoint(tipId, start, _tipsComp.tips.SeparationDistance, IsReverseY);
            p.R = start.Y;
            return p;
        }

        /// <summary>
        /// The point of channel tipId (1-based) above the measured plate: the arm's current X, the channel's
        /// current Y, and the plate height given in the offset's Z.
        /// </summary>
        protected Point3D GetMeasurePosition(AxisSet set, int tipId, Point3D offset)
        {
            float x = _axesComp.FindAxis(set.XAxisName)?.Position ?? 0f;
            string yName = tipId >= 1 && tipId <= set.TipYAxes.Length ? set.TipYAxes[tipId - 1] : null;
            float y = yName == null ? 0f : _tipsComp.FindAxis(yName)?.Position ?? 0f;
            return new Point3D(x + offset.X, y + offset.Y, offset.Z, 0);
        }

        /// <summary>The channel's lowering height at a measured point.</summary>
        protected static float GetTipHeight(Point3D point) => point.Z;

        /// <summary>Heights are driven to 0.01 mm, the tolerance the jobs compare positions with.</summary>
        protected static float AdjustTipHeight(float height) => (float)Math.Round(height, 2);

        /// <summary>Message of the X9 jobs by number, as the message tables give it: its key.</summary>
        protected string GetErrorInfo(int id) => MessageLookup.Get(id.ToString(System.Globalization.CultureInfo.InvariantCulture));
        protected string GetErrorInfo(int id, string detail) => GetErrorInfo(id) + detail;
        protected string GetIsInitializeInfo() => MessageLookup.Get(nameof(GetIsInitializeInfo));
        protected string GetIsEMGStopInfo() => MessageLookup.Get(nameof(GetIsEMGStopInfo));

        /// <summary>The channel names of the head, channel n at n - 1.</summary>
        protected System.Collections.Generic.List<string> TipMoundList => _tipsComp.Tips.Select(t => t.Name).ToList();

        /// <summary>Runs beside the UnloadTip moves: answers pause/resume/stop until the job cancels it.</summary>
        protected void ExecSafeFallArmToTipPosAction(int armId, int[] tips, CancellationToken token) => HandleInterruptCammand(token);

        /// <summary>The smallest channel spacing LoadTip accepts: the head's minimum separation.</summary>
        protected float MinLoadTipVolumeLimit => X9Tools.GetSafeZPos();

        /// <summary>Runs beside LoadTip: answers a pause already pending, then ends (the job cancels it).</summary>
        protected void WatchInterruptSignal() => WaitPause();

        protected string NoIni => MessageLookup.Get(nameof(NoIni));
        protected string NoHome => MessageLookup.Get(nameof(NoHome));
        protected string Stop => MessageLookup.Get(nameof(Stop));
        protected string NoDistanceMeasureTab => MessageLookup.Get(nameof(NoDistanceMeasureTab));

        /// <summary>Every axis of the machine's components by name.</summary>
        protected System.Collections.Generic.Dictionary<string, HXAxis> AxisDict
            => new ComponentBase[] { _axesComp, _tipsComp, _grippersComp }.Where(c => c != null).SelectMany(c => c.Axes)
                .GroupBy(a => a.Name).ToDictionary(g => g.Key, g => g.First());

        /// <summary>Clears the alarms of every gripper axis; fails when cancelled first or the grippers are not connected.</summary>
        protected HxResult InitAllGripper(CancellationTokenSource source)
        {
            bool ok = !source.IsCancellationRequested && _grippersComp != null && _grippersComp.ResetAxisAlarm();
            return new HxResult { Information = nameof(InitAllGripper), Result = ok ? ResultType.Success : ResultType.Fail,
                AlarmInfo = ok ? null : MessageLookup.Get(nameof(InitAllGripper)) };
        }

        /// <summary>Message of the X9 MultiChoice by key, as the message tables give it: its key.</summary>
        protected static string BaseString(string key) => MessageLookup.Get(key);

        /// <summary>
        /// The X9 jobs' log: MultiChoice calls it with a line, Pick hands it the writer and the line
        /// (Log.Log_Write); both reach the machine log.
        /// </summary>
        protected X9Log Log => message => WriteLog(message);

        /// <summary>Runs beside MultiChoice: answers a pause already pending, then ends (the job cancels it).</summary>
        protected void MachineInitialize() => WaitPause();

        // Messages of the X9 Coating, as the message tables give them: their keys.
        protected string GetCoatingInfo() => MessageLookup.Get(nameof(GetCoatingInfo));
        protected string GetCoatingStartLogs() => MessageLookup.Get(nameof(GetCoatingStartLogs));
        protected string GetCoatingLogs() => MessageLookup.Get(nameof(GetCoatingLogs));
        protected string GetDriveErrText() => MessageLookup.Get(nameof(GetDriveErrText));
        protected string GetHomeErrText() => MessageLookup.Get(nameof(GetHomeErrText));
        protected string GetEMGErrText() => MessageLookup.Get(nameof(GetEMGErrText));
        protected string GetArmNoExistInfo() => MessageLookup.Get(nameof(GetArmNoExistInfo));
        protected string GetParamInfo() => MessageLookup.Get(nameof(GetParamInfo));
        protected string GetProductNameEmptyInfo() => MessageLookup.Get(nameof(GetProductNameEmptyInfo));
        protected string GetPlateLocationZInfo() => MessageLookup.Get(nameof(GetPlateLocationZInfo));
        protected string GetTipMoundError() => MessageLookup.Get(nameof(GetTipMoundError));
        protected string GetHomeErrInfo() => MessageLookup.Get(nameof(GetHomeErrInfo));
        protected string GetZMoveError() => MessageLookup.Get(nameof(GetZMoveError));
        protected string GetOtherErrInfo() => MessageLookup.Get(nameof(GetOtherErrInfo));
        protected string GetRLRWMoveError() => MessageLookup.Get(nameof(GetRLRWMoveError));
        protected string GetGripperZMoveError() => MessageLookup.Get(nameof(GetGripperZMoveError));
        protected string GetBaseDeviceIdException() => MessageLookup.Get(nameof(GetBaseDeviceIdException));
        protected string GetDistaneMeasureError() => MessageLookup.Get(nameof(GetDistaneMeasureError));
        protected string GetProductLogTest() => MessageLookup.Get(nameof(GetProductLogTest));
        protected string GetProductPipettingZs() => MessageLookup.Get(nameof(GetProductPipettingZs));
        protected string GetTipMovUPError() => MessageLookup.Get(nameof(GetTipMovUPError));
        protected string GetMovError() => MessageLookup.Get(nameof(GetMovError));
        protected string GetTipMovError() => MessageLookup.Get(nameof(GetTipMovError));

        /// <summary>Runs beside Place/Pick: answers pause/resume/stop until the job cancels it.</summary>
        protected void EStopMonitor(CancellationToken token) => HandleInterruptCammand(token);

        /// <summary>Message of the X9 Pick by key, as the message tables give it: its key (the Chinese default is not kept).</summary>
        protected string GetLanguageInfo(string key) => MessageLookup.Get(key);
        protected string GetLanguageInfo(string key, string chinese) => MessageLookup.Get(key);

        protected static string FormatResult(object value) => Newtonsoft.Json.JsonConvert.SerializeObject(value);

        /// <summary>The motion cards whose axes Pick sends home first: the machine's axes card.</summary>
        protected System.Collections.Generic.List<DriverManager.AxesComp> AxisSets => new System.Collections.Generic.List<DriverManager.AxesComp> { _axesComp };

        // Messages of the X9 Dispense, as the message tables give them: their keys.
        protected string GetAspirateAirPressureErrorInfo() => MessageLookup.Get(nameof(GetAspirateAirPressureErrorInfo));
        protected string GetAxisMoveToSafePosInfo() => MessageLookup.Get(nameof(GetAxisMoveToSafePosInfo));
        protected string GetCheckParamInfo() => MessageLookup.Get(nameof(GetCheckParamInfo));
        protected string GetDispenseParamWrongInfo() => MessageLookup.Get(nameof(GetDispenseParamWrongInfo));
        protected string GetDispenseVolumeOutOfRangeInfo() => MessageLookup.Get(nameof(GetDispenseVolumeOutOfRangeInfo));
        protected string GetDispenseZAxisHeightErrorInfo() => MessageLookup.Get(nameof(GetDispenseZAxisHeightErrorInfo));
        protected string GetEMGStopInfo() => MessageLookup.Get(nameof(GetEMGStopInfo));
        protected string GetGripperObjmoveErrorInfo() => MessageLookup.Get(nameof(GetGripperObjmoveErrorInfo));
        protected string GetMixVelocityFailInfo() => MessageLookup.Get(nameof(GetMixVelocityFailInfo));
        protected string GetNotDefineInfo() => MessageLookup.Get(nameof(GetNotDefineInfo));
        protected string GetNotHomeInfo() => MessageLookup.Get(nameof(GetNotHomeInfo));
        protected string GetNotInitializeInfo() => MessageLookup.Get(nameof(GetNotInitializeInfo));
        protected string GetObjMove2SafeHeightErrorInfo() => MessageLookup.Get(nameof(GetObjMove2SafeHeightErrorInfo));
        protected string GetParallelObjJudgeInMaxLengthInfo() => MessageLookup.Get(nameof(GetParallelObjJudgeInMaxLengthInfo));
        protected string GetSOPALiquidDetErrorInfo() => MessageLookup.Get(nameof(GetSOPALiquidDetErrorInfo));
        protected string GetShouldNotInstallTipInfo() => MessageLookup.Get(nameof(GetShouldNotInstallTipInfo));
        protected string GetSopaHeightConflictDetectInfo() => MessageLookup.Get(nameof(GetSopaHeightConflictDetectInfo));
        protected string GetStopDispenseOscErrorInfo() => MessageLookup.Get(nameof(GetStopDispenseOscErrorInfo));
        protected string GetTipDispenseErrorInfo() => MessageLookup.Get(nameof(GetTipDispenseErrorInfo));
        protected string GetTipDispenseFailInfo() => MessageLookup.Get(nameof(GetTipDispenseFailInfo));
        protected string GetTipDispenseVelocityFailInfo() => MessageLookup.Get(nameof(GetTipDispenseVelocityFailInfo));
        protected string GetTipMoveToSafePosInfo() => MessageLookup.Get(nameof(GetTipMoveToSafePosInfo));
        protected string GetTipQuickCheckMoveInfo() => MessageLookup.Get(nameof(GetTipQuickCheckMoveInfo));
        protected string GetTipsPosIsLimitErrorInfo() => MessageLookup.Get(nameof(GetTipsPosIsLimitErrorInfo));
        protected string GetTouchTipMoveBackFailInfo() => MessageLookup.Get(nameof(GetTouchTipMoveBackFailInfo));
        protected string GetTouchTipMoveFailInfo() => MessageLookup.Get(nameof(GetTouchTipMoveFailInfo));
        protected string GetTouchTipMoveOutFailInfo() => MessageLookup.Get(nameof(GetTouchTipMoveOutFailInfo));
        protected string GetXMoveToDstFailInfo() => MessageLookup.Get(nameof(GetXMoveToDstFailInfo));
        protected string GetXmoveTimeoutInfo() => MessageLookup.Get(nameof(GetXmoveTimeoutInfo));
        protected string GetYBCXmoveFailInfo() => MessageLookup.Get(nameof(GetYBCXmoveFailInfo));
        protected string GetZMoveToDispensePosFailInfo() => MessageLookup.Get(nameof(GetZMoveToDispensePosFailInfo));
        protected string GetZMoveToStopPointFailInfo() => MessageLookup.Get(nameof(GetZMoveToStopPointFailInfo));

        protected string GetIndexPoisitionIsNotInRangeInfo() => MessageLookup.Get(nameof(GetIndexPoisitionIsNotInRangeInfo));
        protected string GetDispenseInformation() => MessageLookup.Get(nameof(GetDispenseInformation));

        /// <summary>Runs beside Dispense: answers a pause already pending, then ends.</summary>
        protected void MonitorDispense(DispenseMParamSH param) => WaitPause();

        /// <summary>Reports the channels asked for more liquid than they hold to the log (no window here).</summary>
        protected void RunOnUI(object overflows) => WriteLog(nameof(RunOnUI) + " " + Newtonsoft.Json.JsonConvert.SerializeObject(overflows));

        /// <summary>Y of the first given channel from channel 1 (the gaps before it).</summary>
        protected static float GetTipsSpan(int[] tips, float[] spacings) => X9Tools.GetTipsYOffset(tips, spacings);

        /// <summary>Where channel tipNo (1-based) stands above the container: the point at the container top, moved by the gaps before it.</summary>
        protected Point3D GetTipSafePoint(DispenseMParamSH param, int tipNo)
            => _tipsComp.GetTipPoint(tipNo, new Point3D(param.X, param.Y, param.ContainerTopZ, 0f), param.TipSpacings, false);

        /// <summary>Liquid the channel tipNo (1-based) of the arm holds.</summary>
        protected float GetTipCurrentVolume(AxisSet arm, int tipNo) => _tipsComp.GetTip(arm.TipZAxisNames[tipNo - 1])?.Volume ?? 0f;

        /// <summary>Number of the channel with that name.</summary>
        protected int GetTipNumber(object name) => _tipsComp.GetTip(name as string)?.Id ?? 0;

        /// <summary>A head channel number in the caller's numbering (the head counts the other way round).</summary>
        protected static string GetChannelName(string number)
            => int.TryParse(number, out int n) ? DriverLib.Engine.Machine.X9.CombinedFunction.ChannelTranslation.ChannelTransForm(new[] { n })[0].ToString() : number;
    
    }

    /// <summary>
    /// Members the X9 jobs call that no part of the class declares: the component state checks
    /// and the IO write of the lamp job, and the operator log.
    /// </summary>

    /// <summary>
    /// Members the X9 jobs call that no first-commit piece of the class declares, written from their callers.
    /// </summary>
}
