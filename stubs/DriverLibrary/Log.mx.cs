// Stand-in for the maker's DriverLibrary.Log logging helper: the monitoring log, written to the trace output.
namespace DriverLibrary
{
    public static partial class Log
    {
        public static void Monitoring(string message) => System.Diagnostics.Trace.WriteLine("MONITOR " + message);
    }
}
