// Stand-in for the maker's HelperLibrary.CommonLogHelper: the common log, written to the trace output.
using System.Diagnostics;

namespace HelperLibrary
{
    public static partial class CommonLogHelper
    {
        public static void Log(string level, string message) => Trace.WriteLine($"[{level}] {message}");
    }
}
