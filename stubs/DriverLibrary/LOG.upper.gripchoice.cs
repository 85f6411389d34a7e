// Stand-in for the maker's DriverLibrary.LOG logger: writes the level and message to the trace output.
namespace DriverLibrary
{
    public static partial class LOG
    {
        public static void Write(eumLogLevel level, string message) => System.Diagnostics.Trace.WriteLine($"[{level}] {message}");
    }
}
