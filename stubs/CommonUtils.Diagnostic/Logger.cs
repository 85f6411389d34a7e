// Stand-in for the maker's CommonUtils.Diagnostic.Logger: writes to the trace output.
namespace CommonUtils.Diagnostic
{
    public static partial class Logger
    {
        public static void Log(string message) => System.Diagnostics.Trace.WriteLine(message);
    }
}
