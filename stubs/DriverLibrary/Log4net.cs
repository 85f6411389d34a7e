// Stand-in for the maker's DriverLibrary.Log4net logger: writes to the trace output.
using System.Diagnostics;

namespace DriverLibrary
{
    public static partial class Log4net
    {
        public static void Log(string message) => Trace.WriteLine(message);
    }
}
