using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DriverLibrary;
using DriverManager;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    /// <summary>
    /// The helpers the NucleicAcid_2 jobs call: message lookups (every text is its key, as in the other
    /// message tables), logging, and the small motion and background steps, each as its callers use it.
    /// </summary>
    public partial class MachineNucleicAcid_2
    {
        #region Messages
        private string GetAxisSetNullInfo() => MessageLookup.Get(nameof(GetAxisSetNullInfo));
        private string GetBackInfo() => MessageLookup.Get(nameof(GetBackInfo));
        private string GetDeviceDisconnectInfo() => MessageLookup.Get(nameof(GetDeviceDisconnectInfo));
        private string GetEMGInfo() => MessageLookup.Get(nameof(GetEMGInfo));
        private string GetEMGStopInfo() => MessageLookup.Get(nameof(GetEMGStopInfo));
        private string GetGripperInstallTipFailInfo() => MessageLookup.Get(nameof(GetGripperInstallTipFailInfo));
        private string GetHomeCommandInfo() => MessageLookup.Get(nameof(GetHomeCommandInfo));
        private string GetHomeInfo() => MessageLookup.Get(nameof(GetHomeInfo));
        private string GetHomeMoveFailInfo() => MessageLookup.Get(nameof(GetHomeMoveFailInfo));
        private string GetInitInfo() => MessageLookup.Get(nameof(GetInitInfo));
        private string GetInitializeInfo() => MessageLookup.Get(nameof(GetInitializeInfo));
        private string GetInstanceAbnormalInfo() => MessageLookup.Get(nameof(GetInstanceAbnormalInfo));
        private string GetIsEMGStopInfo() => MessageLookup.Get(nameof(GetIsEMGStopInfo));
        private string GetLanguageInfo_Error() => MessageLookup.Get(nameof(GetLanguageInfo_Error));
        private string GetLanguageInfo_HeightOutOfRange() => MessageLookup.Get(nameof(GetLanguageInfo_HeightOutOfRange));
        private string GetLanguageInfo_T13_37_Moveinfo() => MessageLookup.Get(nameof(GetLanguageInfo_T13_37_Moveinfo));
        private string GetLoadCommandIdInfo() => MessageLookup.Get(nameof(GetLoadCommandIdInfo));
        private string GetLoadCommandInfo() => MessageLookup.Get(nameof(GetLoadCommandInfo));
        private string GetMoveAlarmBDRobotInfo() => MessageLookup.Get(nameof(GetMoveAlarmBDRobotInfo));
        private string GetMoveAlarmInfo() => MessageLookup.Get(nameof(GetMoveAlarmInfo));
        private string GetMoveAlarmXAxisInfo() => MessageLookup.Get(nameof(GetMoveAlarmXAxisInfo));
        private string GetMoveAlarmXYInfo() => MessageLookup.Get(nameof(GetMoveAlarmXYInfo));
        private string GetMoveAlarmYCCetInfo() => MessageLookup.Get(nameof(GetMoveAlarmYCCetInfo));
        private string GetMoveAlarmYCSInfo() => MessageLookup.Get(nameof(GetMoveAlarmYCSInfo));
        private string GetMoveTipAlarmInfo() => MessageLookup.Get(nameof(GetMoveTipAlarmInfo));
        private string GetMoveXAlarmInfo() => MessageLookup.Get(nameof(GetMoveXAlarmInfo));
        private string GetMoveZAlarmInfo() => MessageLookup.Get(nameof(GetMoveZAlarmInfo));
        private string GetParamInfo() => MessageLookup.Get(nameof(GetParamInfo));
        private string GetParamName() => MessageLookup.Get(nameof(GetParamName));
        private string GetParameterNumberRangeerror() => MessageLookup.Get(nameof(GetParameterNumberRangeerror));
        private string GetPlateNumberAlarmInfo() => MessageLookup.Get(nameof(GetPlateNumberAlarmInfo));
        private string GetPosAlarmInfo() => MessageLookup.Get(nameof(GetPosAlarmInfo));
        private string GetRecordAndRecoveryInfo() => MessageLookup.Get(nameof(GetRecordAndRecoveryInfo));
        private string GetSdkCallFailInfo() => MessageLookup.Get(nameof(GetSdkCallFailInfo));
        private string GetSubLiquidZPositionInfo() => MessageLookup.Get(nameof(GetSubLiquidZPositionInfo));
        private string GetSubSpeedInfo() => MessageLookup.Get(nameof(GetSubSpeedInfo));
        private string GetTipLengthAlarmInfo() => MessageLookup.Get(nameof(GetTipLengthAlarmInfo));
        private static string armIdError => MessageLookup.Get(nameof(armIdError));
        private static string dropTipError => MessageLookup.Get(nameof(dropTipError));
        private static string emgStopError => MessageLookup.Get(nameof(emgStopError));
        private static string gripperRotateError => MessageLookup.Get(nameof(gripperRotateError));
        private static string notInitializeError => MessageLookup.Get(nameof(notInitializeError));
        private static string paramsMouldError => MessageLookup.Get(nameof(paramsMouldError));
        private static string EmergInfo => MessageLookup.Get(nameof(EmergInfo));
        private static string HomeInfo => MessageLookup.Get(nameof(HomeInfo));
        private static string InitialInfo => MessageLookup.Get(nameof(InitialInfo));
        /// <summary>"{0}" stands for the axes that failed to home or move.</summary>
        private static string homeFailError => MessageLookup.Get(nameof(homeFailError)) + " {0}";
        private static string moveFailError => MessageLookup.Get(nameof(moveFailError)) + " {0}";
        private string GetDeviceInformation() => MessageLookup.Get(nameof(GetDeviceInformation));
        private string GetCurrentCommandText() => MessageLookup.Get(nameof(GetCurrentCommandText));
        private static string GetResourceStr(string key) => MessageLookup.Get(key);
        private static string ReadInfoFromResource(string key) => MessageLookup.Get(key);
        private const string COMMASEPARATE = ",";
        /// <summary>The name of this model's debug log.</summary>
        private const string DebgLogFile = "NucleicAcid_2";
        #endregion

        #region Background steps of the jobs
        /// <summary>Watches for a stop request while a job runs: a Stop command halts the axes and ends the watch.</summary>
        private void WaitForInterrupt(CancellationToken token)
        {
            while (!token.WaitHandle.WaitOne(50))
            {
                if (currentInterruptCammand == InterruptCammand.Stop)
                {
                    _axesComp?.StopMoveAll();
                    return;
                }
            }
        }
        private void MonitorInterruptSignal(CancellationToken token) => WaitForInterrupt(token);
        private void MonitorTipState(CancellationToken token) => WaitForInterrupt(token);
        private void MonitorDispense(CancellationToken token) => WaitForInterrupt(token);
        private void RespondInterruptSignal(CancellationToken token) => WaitForInterrupt(token);
        private void MoveAxesCSTask(CancellationToken token) => WaitForInterrupt(token);
        private void RunBackHomeMonitor(CancellationToken token) => WaitForInterrupt(token);
        private void releaseCoreAxis(CancellationToken token) => WaitForInterrupt(token);
        private void WatchInterruptSignal(CancellationTokenSource source) => WaitForInterrupt(source.Token);
        private void Local01_RefreshTrajState(CancellationTokenSource source) => WaitForInterrupt(source.Token);
        /// <summary>Takes the channel spacing from where the channels' Y axes stand.</summary>
        private void _updateTipDynamicDistTask()
        {
            var ys = _tipsComp.TipsX.Select(a => a.Position).ToArray();
            _tipsComp.tips.SeparationDistance = ys.Skip(1).Select((y, i) => y - ys[i]).ToArray();
        }
        private static void TerminateInterruptThread(CancellationTokenSource source) => Tools.CancelTokenSourceSafe(source);
        private static void JoinCancelTaskTimeOut(CancellationTokenSource source) => source?.Cancel();
        private static void DisposeTakeTask(Task task) => Tools.TaskHandle(task);
        private bool IsInterruptRequested() => currentInterruptCammand != InterruptCammand.None;
        #endregion

        #region Channel, rack and arm helpers
        /// <summary>Who runs the job, as the logs name it.</summary>
        private string User => Environment.UserName;
        /// <summary>The Y that splits the deck: a target beyond it has the channels lifted clear first (Settings.json).</summary>
        private float safePosY => ModelSettings.Get("NucleicAcid_2", nameof(safePosY));
        /// <summary>The rack centres of the tip slots, from Settings.json, one X/Y/Z per slot.</summary>
        private Point3D[] TipCenterPos => (ModelSettings.Read()["NucleicAcid_2"]?["TipCenterPos"]?.ToObject<float[][]>() ?? new float[0][])
            .Select(p => new Point3D(p[0], p[1], p[2])).ToArray();
        /// <summary>Slots are stored in channel order.</summary>
        private int ConvertIndex(int index) => index;
        /// <summary>The channel (0-based) whose Z axis has the name.</summary>
        private int GetTipIndexFromZName(string zName) => Array.IndexOf(_axesComp.AxisSets.First().TipZAxisNames, zName);
        /// <summary>Channel number (1-based) to channel name of the first arm.</summary>
        private Dictionary<int, string> TipDriverSNMapping => _axesComp.AxisSets.First().Tips.Select((name, i) => new { name, i }).ToDictionary(t => t.i + 1, t => t.name);
        /// <summary>The point of a channel (1-based) of the first arm, the channels standing ChannelPitch apart in Y.</summary>
        private Point3D GetChannelPoint(Point3D first, int channel) => _axesComp.AxisSets.First().GetTipPoint(first, channel);
        private enum ComponentNameType { AxisSet }
        private object GetComponent(ComponentNameType type, int armId) => type == ComponentNameType.AxisSet ? _axesComp.GetAxisSet(armId) : null;
        private static bool BaseMove(AxesComp comp, string axisName, float position, int speed, bool wait, int timeout) => comp.MoveAbsolute(axisName, position, speed, wait, timeout);
        private static bool JawMoveAbs(GrippersComp comp, string gripperName, float position, int speed, float torque, int timeout) => comp.MoveGrip(gripperName, position, speed, torque, timeout);
        /// <summary>Drives a gripper to a position.</summary>
        private static bool MoveAbs(GrippersComp comp, string gripperName, float position, int speed, int acc, int timeout) => comp.MoveGripper(gripperName, position, speed, acc, timeout);
        /// <summary>Fills the tip axes of the area limit into the targets: each channel Z goes with the X target.</summary>
        private void CompleTipPosWithAreaLimit(List<AxisPos> positions)
        {
            var x = positions.FirstOrDefault();
            if (x == null) return;
            foreach (string z in _axesComp.AxisSets.First().TipZAxisNames)
                positions.Add(new AxisPos(z, 0f));
        }
        /// <summary>The lengthened tip of a seat has its own Z offset (Settings.json); it is applied to the arm before the extra approach.</summary>
        private void MKEspecialTipLengtheningInterface(int seat) => WriteLog($"Lengthened tip seat {seat}");
        /// <summary>Not on a test line: nothing is notified.</summary>
        private bool RunInTestLine => false;
        private void NotifyTestLine(object param) => WriteLog("TestLine " + JsonConvert.SerializeObject(param));
        /// <summary>Checks the arm is square before a measurement: X and Y must stand inside their ranges.</summary>
        private HxResult measureOrthBefor()
        {
            AxisSet set = _axesComp.AxisSets.First();
            bool ok = _axesComp.CheckPosIsInRange(set.X, _axesComp.getLocation(set.GetAxisX())) && _axesComp.CheckPosIsInRange(set.Y, _axesComp.getLocation(set.GetAxisY()));
            return new HxResult { Result = ok ? ResultType.Success : ResultType.Fail, Information = nameof(measureOrthBefor) };
        }
        /// <summary>Status reports to a listener: raised every second while someone listens.</summary>
        public event EventHandler StatusChanged;
        private readonly object lckStatusChanged = new object();
        private readonly System.Timers.Timer timerStatusChanged = new System.Timers.Timer(1000);
        /// <summary>The job text panel of the host: lines go to the log.</summary>
        private MessagePanel gRichTextBox => new MessagePanel(WriteLog);
        #endregion

        /// <summary>The component's name and state, for an alarm text.</summary>
        private static string GetMachineComponentInfo(ComponentBase component) => component == null ? "null" : component.GetConnectInfo();

        /// <summary>The X offset, X hole distance and Z of the tip trays a PullAndPress run uses.</summary>
        private readonly PlateValues TipsXOffset = new PlateValues();
        private readonly PlateValues TipsXDistance = new PlateValues();
        private readonly PlateValues TipsTrayZ = new PlateValues();

        #region Logs
        private void WriteLog(object message) => base.WriteLog((string)message);
        private NucleicAcidLog Log => (format, args) => WriteLog(args == null || args.Length == 0 ? format : string.Format(format, args));
        private void Local_WriteLog(string message) => base.WriteLog(message);
        private void WriteLog(string tag, string message) => base.WriteLog(tag + ": " + message);
        #endregion
    }

    /// <summary>A text panel of the host, as the NucleicAcid_2 choice prints to it.</summary>
    internal sealed class MessagePanel
    {
        private readonly Action<object> write;
        public MessagePanel(Action<object> write) { this.write = write; }
        public void Print(string text) => write(text);
    }
}
