// Stand-in for the maker's DriverManager.LogHelper logging helper: writes to the trace output.
using System.Diagnostics;
using System.Threading;
using System;

namespace DriverManager
{
    public static partial class LogHelper
    {
        public static void Info(string message) => Trace.WriteLine(message);
        public static void Warn(string message) => Trace.WriteLine("WARN " + message);
        public static void Error(string message, Exception exception = null) => Trace.WriteLine("ERROR " + message + " " + exception);
    

        public static void WriteLog(string message) => System.Diagnostics.Trace.WriteLine(message);
        public static void WriteMachineLog(string message) => System.Diagnostics.Trace.WriteLine(message);
    

        public static string GetLogText(string key) => key;
    

        /// <summary>Cancels and disposes the source, so whatever runs under its token ends.</summary>
        public static void FreeCancellationTokenSource(CancellationTokenSource source)
        {
            if (source == null) return;
            try { source.Cancel(); } catch (System.ObjectDisposedException) { }
            source.Dispose();
        }

        public static void Log(string message) => System.Diagnostics.Trace.WriteLine(message);
    

        public static void LogInfo(string message) => Info(message);
    
    

        public static void StateInfo(string message) => System.Diagnostics.Trace.WriteLine(message);
    
    

        public static void info(string message) => Info(message);
    

        public static global::DriverLibrary.LogWriter logHelper { get; } = new global::DriverLibrary.LogWriter();
    
    }
}
