// Stand-in for the maker's DriverManager.LogHelper logging helper: frees a job's cancellation source.
using System.Threading;

namespace DriverManager
{
    public static partial class LogHelper
    {
        /// <summary>Cancels and disposes the source, so whatever runs under its token ends.</summary>
        public static void FreeCancellationTokenSource(CancellationTokenSource source)
        {
            if (source == null) return;
            try { source.Cancel(); } catch (System.ObjectDisposedException) { }
            source.Dispose();
        }

        public static void Log(string message) => System.Diagnostics.Trace.WriteLine(message);
    }
}
