using System.Collections.Generic;
using System.Linq;
using DriverManager;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    // Own members of MachineT200 that its pieces call and no piece declares.
    public partial class MachineT200
    {
        // Hidden runtime calls made by the constructors (MachineT200.8): they do nothing here.
        [MethodImpl(MethodImplOptions.NoInlining)] private static void CPLHCPh6qgT6AnlFwJYj() { }
        [MethodImpl(MethodImplOptions.NoInlining)] private static void xa0rmdh6sBTOaq3oKpqE() { }

        // Information of a result while its job runs (Home, HomeZ, LoadTip start with it).
        private string RuningInfo => MessageLookup.Get(nameof(RuningInfo));

        // Name of the gripper indexer's position that Home turns it to (the horizontal one).
        private string globalGripFlag = "Horizontal";

        // The watch task of a job watches the interrupt signal until the job cancels it; the job
        // then waits for it to end.
        private void Watching_Monitor(CancellationToken token) => MonitorInterruptSignal(token);
        private void FinishWacth(CancellationTokenSource source) => source.Cancel();
        private void CheckWatchTask(Task task) => task.Wait();

        // The interlocked gantry axes DistanceMeasure drives: arm 1's X and Y.
        private string[] Interlocking_Axes => new[] { _axesComp?.GetAxisSet(1)?.X, _axesComp?.GetAxisSet(1)?.Y };

        // Largest reading DistanceMeasure accepts: the longest range of the distance sensors.
        private float _maxDistance => _distaneMeasuresComp?.Measures.Select(m => m.MaxRange).DefaultIfEmpty(0f).Max() ?? 0f;

        private void WatchInterruptSignal(CancellationToken token) => MonitorInterruptSignal(token);

        // Moves one axis, or X and Y together, to a position; the axes refuse targets outside
        // their range, so tipRange (keep the tip inside the range) holds.
        private bool XYZAxesMoveToPostion(AxesComp comp, string axis, float position, bool tipRange = true) =>
            comp.MoveAbsSingleSync(axis, position, 100);
        private bool XYZAxesMoveToPostion(AxesComp comp, string xAxis, string yAxis, float x, float y, bool tipRange = true) =>
            comp.MoveToXY(xAxis, yAxis, x, y, 100);

        // Ultrasonic sensor start (Choice_SH only): it succeeds when the sensors are connected.
        private HxResult US_Initialize() => new HxResult
        {
            Result = _distaneMeasuresComp != null && _distaneMeasuresComp.Connected ? ResultType.Success : ResultType.Fail
        };

        // The machine's language, for LanguagesHelper.FindString (one store: MachineBase.Language).
        private string Lang => Language;

        // Prefix of a job's information text.
        private string GetAlarmInfo() => MessageLookup.Get(nameof(GetAlarmInfo));

        // Seconds Place's alarm watchdog runs (the moves' own limit).
        private int _timeOut = 60;

        // Job log line (Choice).
        private void Log(string message) => LogInformation(message);

        // The distances recorded for a distance-constant key (null when none were).
        private Dictionary<Point, float> GetDistanceConstKeyItem(string key) =>
            key != null && globalCultureDistanceMap.TryGetValue(key, out var item) ? item : null;

        // Axis names of an arm: X, Y, Z and the plunger (V) of its active tip channel.
        private static string X(DriverLibrary.AxisSet set) => set.X;
        private static string Y(DriverLibrary.AxisSet set) => set.Y;
        private static string Z(DriverLibrary.AxisSet set) => set.Z;
        private static string V(DriverLibrary.AxisSet set) => set.ActiveTipMoundNm;

        // The tip jobs' interrupt watcher: it watches until its source is cancelled.
        private void CheckInterrupt(CancellationTokenSource source) => MonitorInterruptSignal(source.Token);
        private void RequestInterrupt(CancellationTokenSource source) => source.Cancel();

        // Text of a parameter/alarm key.
        private string GetParamDesc(string key) => MessageLookup.Get(key);
        // Mix's job log (entry parameters, final result).
        private void ShowLastPackageComment(string text) => LogInformation(text);
        private string GetJsonFromObject(object value) => Newtonsoft.Json.JsonConvert.SerializeObject(value);
        // Mix's confirmation watcher: it watches the interrupt signal until its source is cancelled.
        private void detectConfirmation(CancellationTokenSource source) => MonitorInterruptSignal(source.Token);
        private void CancelDetectConfirm(CancellationTokenSource source) => source.Cancel();
        // One axis, or two together, to absolute positions.
        private bool SingleAxisMoveAbs(AxesComp comp, string axis, float position, int speed, bool wait, int timeout) =>
            comp.MoveAbsSingleSync(axis, position, speed, wait, timeout);
        private bool MultiAxisMoveAbs(AxesComp comp, string axis1, string axis2, float position1, float position2, int speed, bool wait) =>
            comp.MoveAbsSingleSync(axis1, axis2, position1, position2, speed, wait);

        // The tip's axes of an arm: X, Y, Z and the tip channel.
        private static string[] GetTipAxisNames(DriverLibrary.AxisSet set) => new[] { set.X, set.Y, set.Z, set.ActiveTipMoundNm };
        // Coating's stop watcher: it watches the interrupt signal until cancelled.
        private void StopMotionByStopSignal(CancellationToken token) => MonitorInterruptSignal(token);

        // Aspirate's axes of an arm: X, Y, Z, the second (index) Z and the pipette (tip channel).
        private static string xAxisName(DriverLibrary.AxisSet set) => set.X;
        private static string yAxisName(DriverLibrary.AxisSet set) => set.Y;
        private static string zAxisName(DriverLibrary.AxisSet set) => set.Z;
        private static string z1AxisName(DriverLibrary.AxisSet set) => set.Z2AxisName;
        private static string pipetteAxisName(DriverLibrary.AxisSet set) => set.ActiveTipMoundNm;
        // Aspirate's interrupt watcher and its stop.
        private void InterruptDetec(CancellationTokenSource source) => MonitorInterruptSignal(source.Token);
        private void StopWait(CancellationTokenSource source) => source.Cancel();

        // Dispense: the dispenser's serial port, the homing-exception listener (the in-memory axes
        // raise none) and its stop.
        private readonly SerialPortComp _serialPortComp = new SerialPortComp();
        private void HomeAxisListenException() => LogInformation(nameof(HomeAxisListenException));
        private void StopHomeAction(CancellationTokenSource source) => source?.Cancel();

        // The components under the names MachineT200.11 reads.
        private AxesComp axesComp => _axesComp;
        private GrippersComp grippersComp => _grippersComp;
        private void WriteSysLogs(string message) => LogInformation(message);
        // Watches the gripper's state after its start: the in-memory gripper answers at once, so it logs that state.
        private void CurrentStateDetectionThread(DriverLibrary.HXGripper gripper) => LogInformation(gripper.Name + (gripper.IsHolding ? " holding" : " empty"));
        // Press positions of the tip-head gripper: the press target, kept within its limit (the second value).
        private static float GetSingleZhengYa(float position, float limit) => System.Math.Min(position, limit);
        private static float GetResultZhengYa(float position, float limit) => System.Math.Min(position, limit);
        private static float GetPressSinglezhengya(float position, float limit) => System.Math.Min(position, limit);
    }
}
