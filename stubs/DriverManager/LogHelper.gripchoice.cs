// Stand-in for the maker's DriverManager.LogHelper logging helper: WriteLog writes to the trace output.
namespace DriverManager
{
    public static partial class LogHelper
    {
        public static void WriteLog(string message) => System.Diagnostics.Trace.WriteLine(message);
    }
}
