// Stand-in for the maker's DriverManager.LogHelper logging helper: writes to the trace output.
using System;
using System.Diagnostics;

namespace DriverManager
{
    public static partial class LogHelper
    {
        public static void Info(string message) => Trace.WriteLine(message);
        public static void Warn(string message) => Trace.WriteLine("WARN " + message);
        public static void Error(string message, Exception exception = null) => Trace.WriteLine("ERROR " + message + " " + exception);
    }
}
