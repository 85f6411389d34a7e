// Stand-in for the maker's DriverLibrary.Log logger: Log.Instance.Debug writes to the trace output.
using System.Diagnostics;

namespace DriverLibrary
{
    public static partial class Log
    {
        public static LogWriter Instance { get; } = new LogWriter();
    

        public static void Log_info(string message) => Trace.WriteLine(message);
    

        public static void Monitoring(string message) => System.Diagnostics.Trace.WriteLine("MONITOR " + message);
    

        public enum LogType { Infomation, Warn, Error, Exception }

        public static void Info(string message) => Trace.WriteLine(message);
        public static void Record(LogType type, string message) => Trace.WriteLine(type + " " + message);
        public static void AddLog(LogInfoType type, string message) => Trace.WriteLine(type + " " + message);
    
    

        public static void InfoFormat(string format, params object[] args) => Info(args.Length == 0 ? format : string.Format(format, args));
    

        public static void WriteLine(string message) => System.Diagnostics.Trace.WriteLine(message);
        public static void WriteLog(string source, string format, object[] args) => System.Diagnostics.Trace.WriteLine(source + " " + (args == null || args.Length == 0 ? format : string.Format(format, args)));
    
    

        public static partial class NLogHelper
        {
            public static void writertc(string message) => System.Diagnostics.Trace.WriteLine(message);
        }
    
    }
}
