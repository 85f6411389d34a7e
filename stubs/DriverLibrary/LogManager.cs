// Stand-in for the maker's DriverLibrary.LogManager: writes to the trace output.
using System.Diagnostics;

namespace DriverLibrary
{
    public static partial class LogManager
    {
        public static void WriteAlarm(string message) => Trace.WriteLine("ALARM " + message);
    }
}
