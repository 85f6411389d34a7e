// Stand-in for the maker's DriverLibrary.WorkHandle: starts, cancels and ends a background piece of work.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLibrary
{
    public static partial class WorkHandle
    {
        public static Task Run(Action action, CancellationToken token) => Task.Run(action, token);
        public static void Cancel(CancellationTokenSource source) => source?.Cancel();
        public static void Stop(Task task) => task?.Wait();
    }
}
