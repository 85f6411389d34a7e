// Stand-in for the maker's DriverManager.LogHelper logging helper: WriteLog and WriteMachineLog write to the
// trace output.
namespace DriverManager
{
    public static partial class LogHelper
    {
        public static void WriteLog(string message) => System.Diagnostics.Trace.WriteLine(message);
        public static void WriteMachineLog(string message) => System.Diagnostics.Trace.WriteLine(message);
    }
}
