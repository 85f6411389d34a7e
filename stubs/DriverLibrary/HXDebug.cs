// Stand-in for the maker's DriverLibrary.HXDebug debug log: writes to the trace output.
using System.Diagnostics;

namespace DriverLibrary
{
    public static partial class HXDebug
    {
        public static void WriteLine(string message) => Trace.WriteLine(message);
    }
}
