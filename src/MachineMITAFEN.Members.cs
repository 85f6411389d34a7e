
using DriverLibrary;
using System.Linq;
using System.Collections.Generic;
using DriverManager;
using System.ComponentModel;
using System.Reflection;
using System.Threading;

namespace DriverLib.Engine
{
    public partial class MachineMITAFEN
    {
        /// <summary>Log keys of Interrupt (message-table keys: each is its own name).</summary>
        internal const string LogCategoryINSTAN = nameof(LogCategoryINSTAN);
        internal const string LogCategoryIndex = nameof(LogCategoryIndex);

        /// <summary>
        /// Watches the long-running axis moves while Interrupt waits for its reply: the interrupt
        /// handler loop acts on the command (stops/pauses the moving axes) and answers it, until
        /// the token passed as state is cancelled.
        /// </summary>
        protected void Monitor(object state) => HandleInterruptCammand((CancellationToken)state);

        /// <summary>Keeps the controls answering while a gripper move runs: answers a pending pause.</summary>
        protected void SetControlEnabled() => WaitPause();

        // Failure texts of the MITAFEN jobs: message keys, each giving its own name (as the message tables do).
        protected string NotInitializedStr() => MessageLookup.Get(nameof(NotInitializedStr));
        protected string EmgStopStr() => MessageLookup.Get(nameof(EmgStopStr));
        protected string AxisSetIsNullInformationStr() => MessageLookup.Get(nameof(AxisSetIsNullInformationStr));
        protected string AxisIsNullInformationStr() => MessageLookup.Get(nameof(AxisIsNullInformationStr));
        protected string waitCommandDoneFailedStr() => MessageLookup.Get(nameof(waitCommandDoneFailedStr));
        protected string GetNotInitializeAlarmInfo() => MessageLookup.Get(nameof(GetNotInitializeAlarmInfo));
        protected string GetNotGoHomeAlarmInfo() => MessageLookup.Get(nameof(GetNotGoHomeAlarmInfo));
        protected string GetIsEMGStopAlarmInfo() => MessageLookup.Get(nameof(GetIsEMGStopAlarmInfo));
        protected string GetCheckTipStateErrorInfo() => MessageLookup.Get(nameof(GetCheckTipStateErrorInfo));
        protected string GetMoveToErrorInfo() => MessageLookup.Get(nameof(GetMoveToErrorInfo));
        protected string GetCombAxisMoveError() => MessageLookup.Get(nameof(GetCombAxisMoveError));
        protected string ParseResult() => MessageLookup.Get(nameof(ParseResult));
        protected string GetParamErrorLZInfo(string upper, string lower) => string.Concat(MessageLookup.Get(nameof(GetParamErrorLZInfo)), " ", upper, " > ", lower);

        /// <summary>Language of the texts: "1" selects English (as the base machine reads it).</summary>
        protected enum ELanguage { Chinese, English }
        protected ELanguage GetLanguage() => LanguageManager.Instance.CurrentLanguage == "1" ? ELanguage.English : ELanguage.Chinese;

        /// <summary>IO names of the tip-loading signals (config/MITAFEN Components.json IO).</summary>
        protected static class AbsComp
        {
            public const string DoSSigPullupDownRelease1 = "DO_PullupDownRelease1";
            public const string DoSSigPullupDownRelease2 = "DO_PullupDownRelease2";
            public const string DiSSigVacuumSensor = "DI_VacuumSensor";
            /// <summary>The vacuum sensor's state when the vacuum is on.</summary>
            public const bool DiSSigVacuumOn = true;
        }

        /// <summary>Failure keys of the tip unloading jobs; GetValue() gives the key's text.</summary>
        internal enum plcConnInfo
        {
            TipNotInitialized, TipNotHomed, EMGStopForAxes, ArmNotFound, ADPTipMountHightLarger,
            UnloadTipSearchMountError, TipSensorBoxStateWrong
        }

        // UnloadTip's points, read from its parameter: the stripper's X/Y, the tip's mount (lift) height
        // (base z), the unload height (z) and, when a second pull is asked for, the pull offsets.
        protected static float ADPPickupPosX(UnloadTipsMParam param) => param.xAxisVal;
        protected static float ADPPickupPosY(UnloadTipsMParam param) => param.yAxisVal;
        protected static float ADPTipsMountChannel(UnloadTipsMParam param) => param.basezAxisVal;
        protected static float TipMountHeight(UnloadTipsMParam param) => param.basezAxisVal;
        protected static float AttachRelativeHeight(UnloadTipsMParam param) => param.zAxisVal;
        protected static bool IsHeightError(UnloadTipsMParam param) => param.isPullTip;
        protected static float TipAttchXPosX(UnloadTipsMParam param) => param.pull_offset_x;
        protected static float TipAttchYPosZ(UnloadTipsMParam param) => param.pull_offset_y;
        protected static float TipAttchXPosZ(UnloadTipsMParam param) => param.pull_offset_z;

        /// <summary>Watches the emergency stop while a tip job runs: a stop raises the EmgStop interrupt.</summary>
        protected void errStopMonitor(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                if (isEMGStop) currentInterruptCammand = InterruptCammand.EmgStop;
                token.WaitHandle.WaitOne(100);
            }
        }

        /// <summary>Numbered texts of the Mix job (a message table: each gives its number).</summary>
        protected readonly NumberedTexts _langDict = new NumberedTexts();
        protected sealed class NumberedTexts
        {
            public string this[int key] => MessageLookup.Get(key.ToString());
        }

        /// <summary>Keeps the interrupt handling running while Mix works, until the token is cancelled.</summary>
        protected void TaskMethodUpdate(CancellationToken token) => HandleInterruptCammand(token);

        protected string MoveCommandFailedStr(string axisName, float distance, string alarmCode)
            => string.Concat(MessageLookup.Get(nameof(MoveCommandFailedStr)), " ", axisName, " ", distance.ToString(), " ", alarmCode);
    

        /// <summary>Alarm code the last tip pump action left (passed by ref to each pump call).</summary>
        protected AlarmCodeType recorder;

        /// <summary>Keeps the arm's tips pressed on while Aspirate/Dispense run.</summary>
        protected ArmComp ArmComp { get; } = new ArmComp();

        /// <summary>Digital outputs of the tip needle: extend and contract (config/MITAFEN Components.mf.json IO).</summary>
        protected string AxisTipOut => "DO_TipOut";
        protected string AxisTipContraction => "DO_TipContraction";

        /// <summary>The job log the pipetting jobs write their parameters and results to.</summary>
        protected JobLog Logger { get; } = new JobLog();
        protected sealed class JobLog
        {
            public void LogInfo(string message) => DriverManager.LogHelper.Info(message);
        }

        protected void AddLog(string message) => Logger.LogInfo(message);

        /// <summary>The job's description: its [Description] text, else its name.</summary>
        protected string GetDescription(object owner, string methodName)
        {
            MethodInfo method = owner.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(AspirateMParam) }, null)
                ?? owner.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(DispenseMParam) }, null);
            return "[" + (method?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? methodName) + "]";
        }

        /// <summary>Stops a background task's token and frees it.</summary>
        protected void ReleaseCancelToken(CancellationTokenSource source)
        {
            if (source == null) return;
            source.Cancel();
            source.Dispose();
        }

        /// <summary>
        /// Liquid-liquid interface search of the current move tips: true when one of them holds a tip
        /// and reads liquid (its channel volume is above zero).
        /// </summary>
        protected bool MachineLLT()
        {
            foreach (string name in currentMoveAxisNamesOfTip)
            {
                var tip = _tipsComp?.GetTip(name);
                if (tip != null && tip.HasTip && tip.Volume > 0f) return true;
            }
            return false;
        }

        // Dispense: failure texts (message keys, each giving its own name) and numbered texts.
        protected string DispenseTitle() => MessageLookup.Get(nameof(DispenseTitle));
        protected string NotInitializedMessage() => MessageLookup.Get(nameof(NotInitializedMessage));
        protected string NotHomedMessage() => MessageLookup.Get(nameof(NotHomedMessage));
        protected string EmergencyStopMessage() => MessageLookup.Get(nameof(EmergencyStopMessage));
        protected string ArmNotFoundMessage() => MessageLookup.Get(nameof(ArmNotFoundMessage));
        protected string LiquidLevelOutOfRangeMessage() => MessageLookup.Get(nameof(LiquidLevelOutOfRangeMessage));
        protected string ParamErrorMessage() => MessageLookup.Get(nameof(ParamErrorMessage));
        protected string ZPosErrorMessage() => MessageLookup.Get(nameof(ZPosErrorMessage));
        protected string UnsupportedModeMessage() => MessageLookup.Get(nameof(UnsupportedModeMessage));
        protected string TipNotMountedMessage() => MessageLookup.Get(nameof(TipNotMountedMessage));
        protected string MoveToSafeHeightFailedMessage() => MessageLookup.Get(nameof(MoveToSafeHeightFailedMessage));
        protected string MoveXYFailedMessage() => MessageLookup.Get(nameof(MoveXYFailedMessage));
        protected string MoveZFailedMessage() => MessageLookup.Get(nameof(MoveZFailedMessage));
        protected string SetDispenseSpeedFailedMessage() => MessageLookup.Get(nameof(SetDispenseSpeedFailedMessage));
        protected string DispenseFailedMessage() => MessageLookup.Get(nameof(DispenseFailedMessage));
        protected string MoveToWasherFailedMessage() => MessageLookup.Get(nameof(MoveToWasherFailedMessage));
        protected string WasherAspirateFailedMessage() => MessageLookup.Get(nameof(WasherAspirateFailedMessage));
        protected string WasherDispenseFailedMessage() => MessageLookup.Get(nameof(WasherDispenseFailedMessage));
        protected string SetWasherSpeedFailedMessage() => MessageLookup.Get(nameof(SetWasherSpeedFailedMessage));
        protected string PreAspirateMoveFailedMessage() => MessageLookup.Get(nameof(PreAspirateMoveFailedMessage));
        protected string PreAspirateMoveZFailedMessage() => MessageLookup.Get(nameof(PreAspirateMoveZFailedMessage));
        protected string PreAspirateMoveXFirstFailedMessage() => MessageLookup.Get(nameof(PreAspirateMoveXFirstFailedMessage));
        protected string PreAspirateMoveXSecondFailedMessage() => MessageLookup.Get(nameof(PreAspirateMoveXSecondFailedMessage));
        protected string PreAspirateMoveYFirstFailedMessage() => MessageLookup.Get(nameof(PreAspirateMoveYFirstFailedMessage));
        protected string PreAspirateMoveYSecondFailedMessage() => MessageLookup.Get(nameof(PreAspirateMoveYSecondFailedMessage));
        protected string PumpSafeMoveFailedMessage() => MessageLookup.Get(nameof(PumpSafeMoveFailedMessage));
        protected string GetString(int key) => MessageLookup.Get(key.ToString());
        protected void Log(string message) => AddLog(message);

        // Dispense: moves and outputs through the given component.
        protected bool MoveAbs(AxesComp axes, string name, float position, int speed, bool wait, int timeout) => axes.MoveSRelatively(name, position, speed, wait, timeout);
        protected bool MoveRel(AxesComp axes, string name, float distance, int speed, bool wait) => axes.MoveRelatively(name, distance, speed, wait);
        protected bool MoveXY(AxesComp axes, string xName, string yName, float x, float y, int speed, bool wait) => axes.MoveXOZAxis(xName, yName, x, y, speed, wait);
        protected bool SetDO(AxesComp axes, string name, bool value) => axes.SetDO(name, value);

        /// <summary>Sets the pump channel's dispense speed and its pitch-off (suck-back) stroke.</summary>
        protected bool Dispense(TipsComp tips, string name, float speed, float pitchOffVolume, float pitchOffSpeed)
            => tips.SetSpeed(name, speed, pitchOffSpeed, pitchOffSpeed) && tips.GetTip(name) != null && pitchOffVolume >= 0f;

        /// <summary>The dispenser's run state the host reads (set around the dispense steps).</summary>
        protected int DispenserState { get; private set; }
        protected void ChangeState(int state) => DispenserState = state;

        /// <summary>Looks once at the emergency stop while Dispense starts: a stop raises the EmgStop interrupt.</summary>
        protected void StopAction()
        {
            if (isEMGStop) currentInterruptCammand = InterruptCammand.EmgStop;
        }

        // Pick's points, read from its parameter: the pick X/Y, the Z it lowers to (top) and the Z it
        // retracts to (base z), the part's size across the jaws, the jaws' squeeze on each side, the centre
        // gripper's opening, the speed and the grip force.
        protected static float GetPickX(GripTransportMParam param) => param.xAxisVal;
        protected static float GetPickY(GripTransportMParam param) => param.yAxisVal;
        protected static float GetTopZ(GripTransportMParam param) => param.zAxisVal;
        protected static float GetRetractZ(GripTransportMParam param) => param.basezAxisVal;
        protected static float GetShakeHeight(GripTransportMParam param) => param.objectWidth;
        protected static float GetPickOffsetZ(GripTransportMParam param) => param.squeezeVal;
        protected static float GetGripperWidth(GripTransportMParam param) => param.spreadVal;
        protected static float GetPickZSpeed(GripTransportMParam param) => param.gripSpeed;
        protected static float GetPickAndPlaceForce(GripTransportMParam param) => param.gripperpowerVal;

        // The pick gripper's settings: its jaw opening at home and widest opening, and how many jaws it works with.
        protected static float GetGripperHeight(HXGripper gripper) => gripper.GetHomeLength();
        protected static float GetGripperPickHeight(HXGripper gripper) => gripper.GetMax();
        protected static int GetGripperCount(HXGripper gripper) => gripper.GripperCount;

        /// <summary>The connection state text (GetConnectInfo) Pick reports when an axis set is missing.</summary>
        protected string mConnectInfo => GetConnectInfo();
        /// <summary>Prefix of Pick's alarm texts (a message key giving its own name).</summary>
        protected string AlarmPrefix => MessageLookup.Get(nameof(AlarmPrefix));

        /// <summary>How many points the liquid-adding arm with that pump number can drive: its pump count (config).</summary>
        protected int GetPumpLimit(int pumpId) => _axesComp.GetPump(ArmIds.FindIndex(o => o == pumpId) + 1)?.Pumps.Length ?? 0;

        /// <summary>The machine's local text table (message keys).</summary>
        internal LocalTexts ToText() => new LocalTexts();

        /// <summary>Looks once at the emergency stop while AddLiquid starts: a stop raises the EmgStop interrupt.</summary>
        protected void EMGMonitor() => StopAction();

        /// <summary>An axis' absolute position.</summary>
        protected static float GetAbsPos(HXAxis axis) => axis.Position;

        /// <summary>A component's state for an alarm text: its name and whether it is connected.</summary>
        protected static string GetModuleStatus(ComponentBase component) => component == null ? "null" : component.Name + ":" + (component.Connected ? "Connected" : "Disconnected");

        /// <summary>Starts the tube transfer of OpenTubeCap: logs the tube and cap targets it works to.</summary>
        protected void innerBeginTransfer(ScrewTubeCapMParam param)
            => NavigatorDevice.Trace(string.Format("Transfer tube ({0}, {1}) cap ({2}, {3})", param.X, param.Y, param.X2, param.Y2));

        // CloseTubeCap: the gripper axes moving now by axis object, the screw-drive motor kind, the
        // background emergency-stop watch, one screw turn and the move note.
        protected void SetCurrentMoveAxisNamesOfGripper(IEnumerable<HXAxis> axes, bool isClear)
            => SetCurrentMoveAxisNamesOfGripper(axes.Select(a => a?.Name), isClear);
        protected static bool IsScrew(int motorType) => motorType == 2;
        protected void MonitorCloseTubeCap(ScrewTubeCapMParam param, CancellationToken token) => errStopMonitor(token);

        /// <summary>Turns the clip set's rotate axis to the target; true when the tube is still held (the sensor signal kept).</summary>
        protected bool MoveScrewAxis(AxisSet clipAxisSet, float target)
        {
            bool held = false;
            return _grippersComp.MoveTo(clipAxisSet.Rotate, target, 100, 0f, 60)
                && _grippersComp.CheckObjectInHand(clipAxisSet.Gripper, true, ref held, true) && held;
        }

        protected void SetCurrentMoveInfo(string info) => WriteLog(info);

        /// <summary>True when one of the gripper targets lies outside its axis' range.</summary>
        protected bool CheckAxisPosIsOutOfRange(List<AxisPos> axisPos) => axisPos.Any(p => !_grippersComp.CheckPosIsInRange(p.AxisName, p.Pos));

        // Home: the components under the names it uses, and the watch that runs beside it.
        protected GrippersComp GrippersComp => _grippersComp;
        protected TipsComp TipsComp => _tipsComp;
        protected TipsComp TipsComp2 => _tipsComp2;
        protected GripperUnits GrippersComp2 => new GripperUnits(_grippersComp2);
        protected void up_protection(CancellationToken token) => errStopMonitor(token);

        /// <summary>The second gripper component seen by its gripper units.</summary>
        protected sealed class GripperUnits
        {
            private readonly GrippersComp comp;
            public GripperUnits(GrippersComp comp) { this.comp = comp; }
            public IEnumerable<Gripper> Grippers => comp.GripUnits;
            public object GetGripByName(string name) => comp.GetGripByName(name);
        }

        /// <summary>Place's interrupt watcher waits on this lock until it is pulsed.</summary>
        protected readonly object monitector_diod = new object();

        /// <summary>Answers an interrupt while Place runs: the gripper and axes moving now are stopped.</summary>
        protected void Gripper_EatTrash_MonitorAction(CancellationToken token)
        {
            if (token.IsCancellationRequested) return;
            _grippersComp?.StopMove(currentMoveAxisNamesOfGripper);
            _axesComp?.StopMove(currentMoveAxisNames);
        }

        /// <summary>Cancels the watcher's token and wakes the watcher, so its loop ends.</summary>
        protected void InterruptSingalSource_Cancel(CancellationTokenSource source)
        {
            source.Cancel();
            lock (monitector_diod) System.Threading.Monitor.PulseAll(monitector_diod);
        }

        /// <summary>Frees the watcher task once it has ended.</summary>
        protected void InterruptTask_Dispose(System.Threading.Tasks.Task task)
        {
            task.Wait(1000);
            task.Dispose();
        }
    
    }

    /// <summary>
    /// Members the MITAFEN jobs call that no part of the class declares (mf).
    /// </summary>


    internal static class MITAFENMessageExtensions
    {
        public static string GetValue(this MachineMITAFEN.plcConnInfo key) => MessageLookup.Get(key.ToString());
    }

    /// <summary>
    /// Members the MITAFEN Aspirate/Dispense call that no part of the class declares (mf2).
    /// </summary>
}
