// Stand-in for the maker's DriverLibrary.Logger: writes to the trace output.
using System.Diagnostics;

namespace DriverLibrary
{
    public static partial class Logger
    {
        public static void Info(string message) => Trace.WriteLine(message);
        public static void Log(string message) => Trace.WriteLine(message);
    }
}
