// Stand-in for the maker's NetLogger helper: writes to the trace output.
using System.Diagnostics;

namespace DriverManager
{
    public static partial class NetLoggerHelper
    {
        public static void LogInfo(string message) => Trace.WriteLine(message);
    }
}
