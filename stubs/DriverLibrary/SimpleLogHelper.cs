// Stand-in for the maker's DriverLibrary.SimpleLogHelper debug log: writes to the trace output.
namespace DriverLibrary
{
    public static partial class SimpleLogHelper
    {
        public static void DebugInfo(string message) => System.Diagnostics.Trace.WriteLine(message);
    }
}
