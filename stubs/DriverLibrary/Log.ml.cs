// Stand-in for the maker's DriverLibrary.Log: the info line of the Lite machine, to the trace output.
using System.Diagnostics;

namespace DriverLibrary
{
    public static partial class Log
    {
        public static void Log_info(string message) => Trace.WriteLine(message);
    }
}
