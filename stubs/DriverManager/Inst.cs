// Stand-in for the maker's DriverManager.Inst: its log entry point.
namespace DriverManager
{
    public static partial class Inst
    {
        public static void Log(string source, string message) => System.Diagnostics.Trace.WriteLine(source + ": " + message);
    }
}
