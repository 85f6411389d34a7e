// Stand-in for the maker's DriverLibrary.TraceLog: a trace log; writes to System.Diagnostics.Trace.
namespace DriverLibrary
{
    public static partial class TraceLog
    {
        public static void WriteLine(string message) => System.Diagnostics.Trace.WriteLine(message);
    }
}
