// Stand-in for the maker's DriverLibrary.DriverManDebugLogger: writes to the trace output.
using System.Diagnostics;

namespace DriverLibrary
{
    public static partial class DriverManDebugLogger
    {
        public static void Info(string message) => Trace.WriteLine(message);
    }
}
