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
    }
}
