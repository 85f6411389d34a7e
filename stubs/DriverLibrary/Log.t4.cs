// Stand-in for the maker's DriverLibrary.Log: the members the T400 machine (MachineT400) calls; writes to Trace.
namespace DriverLibrary
{
    public static partial class Log
    {
        public static void WriteLine(string message) => System.Diagnostics.Trace.WriteLine(message);
        public static void WriteLog(string source, string format, object[] args) => System.Diagnostics.Trace.WriteLine(source + " " + (args == null || args.Length == 0 ? format : string.Format(format, args)));
    }
}
