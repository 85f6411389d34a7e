using System.Threading;
using System.Threading.Tasks;

namespace DriverLib.Engine
{
    /// <summary>Ends a job's side task: cancel it, then wait for it to end.</summary>
    internal static class DriverLibHelper
    {
        public static void TaskCancel(CancellationTokenSource source) => source?.Cancel();
        public static void TaskWait(Task task) => task?.Wait();
    }
}
