// Stand-in for the maker's DriverLibrary.Logger: writes to the trace output.
using System.Diagnostics;

namespace DriverLibrary
{
    public static partial class Logger
    {
        public static void Info(string message) => Trace.WriteLine(message);
        public static void Log(string message) => Trace.WriteLine(message);
    

        public static void Debug(string message) => System.Diagnostics.Trace.WriteLine(message);
    

        public static void Write(string message) => System.Diagnostics.Trace.WriteLine(message);
    
    

        public static void DebugFormat(string format, params object[] args) =>
            System.Diagnostics.Trace.WriteLine(args == null || args.Length == 0 ? format : string.Format(format, args));
    
    

        public static void SaveLog(string message) => System.Diagnostics.Trace.WriteLine(message);
    
    }
}
