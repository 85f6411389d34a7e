using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using DriverLibrary;
using DriverManager;

namespace DriverLib.Engine
{
    /// <summary>
    /// The members the other parts of MachineBase call but no part declares: axis names of the
    /// arm (read from the arm's axis set in the model's config), the Home/HomeZ messages (each
    /// returns its own name, as the message tables do), the polling and pause helpers and the
    /// engine log.
    /// </summary>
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
                return result;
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
    }
}
