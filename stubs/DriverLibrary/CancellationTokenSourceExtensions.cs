// Stand-in for the maker's DriverLibrary cancellation helper: cancels a source and waits for its task.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLibrary
{
    public static partial class CancellationTokenSourceExtensions
    {
        public static void CancelCts(this CancellationTokenSource source, Task task)
        {
            source.Cancel();
            try { task?.Wait(); } catch (AggregateException) { }
        }
    }
}
