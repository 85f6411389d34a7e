using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    /// <summary>The Tools helpers the NucleicAcid_2 jobs call.</summary>
    public static partial class Tools
    {
        /// <summary>The job's own log, by log name.</summary>
        public static class LogTools
        {
            public static void Debug(string message, string logName = "NucleicAcid_2") => System.Diagnostics.Trace.WriteLine($"[{logName}] {message}");
            public static void Info(string message, string logName = "NucleicAcid_2") => System.Diagnostics.Trace.WriteLine($"[{logName}] {message}");
        }

        /// <summary>The given values as JSON, for a log or report.</summary>
        public static string GetVarInfo(object values) => JsonConvert.SerializeObject(values);

        /// <summary>Waits for a background step to end; its errors are not passed on.</summary>
        public static void TaskHandle(Task task)
        {
            try { task?.Wait(); }
            catch (System.AggregateException) { }
        }

        public static void DisposeCancellationTokenSource(CancellationTokenSource cts) => CancelTokenSourceSafe(cts);
    }
}
