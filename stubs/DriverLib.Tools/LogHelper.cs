// Stand-in for the maker's DriverLib.Tools.LogHelper logging helper: writes to the trace output.
namespace DriverLib.Tools
{
    public static partial class LogHelper
    {
        public static void Info(string message) => System.Diagnostics.Trace.WriteLine(message);
    }
}
