using System.Collections.Generic;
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

        // Job log line (Choice).
        private void Log(string message) => LogInformation(message);

        // The distances recorded for a distance-constant key (null when none were).
        private Dictionary<Point, float> GetDistanceConstKeyItem(string key) =>
            key != null && globalCultureDistanceMap.TryGetValue(key, out var item) ? item : null;
    }
}
