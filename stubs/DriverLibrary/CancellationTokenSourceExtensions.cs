// Stand-in for the maker's DriverLibrary cancellation helper: cancels a source and waits for its task.
using System.Threading.Tasks;
using System.Threading;
using System;

namespace DriverLibrary
{
    public static partial class CancellationTokenSourceExtensions
    {
        public static void CancelCts(this CancellationTokenSource source, Task task)
        {
            source.Cancel();
            try { task?.Wait(); } catch (AggregateException) { }
        }
    

        public static void SafeCancel(this CancellationTokenSource source)
        {
            try { source?.Cancel(); } catch (ObjectDisposedException) { }
        }
    
    }
}
