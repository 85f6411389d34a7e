// Stand-in for the maker's DriverLibrary.Log logger: the forms the tip jobs write with, to the trace output.
using System.Diagnostics;

namespace DriverLibrary
{
    public static partial class Log
    {
        public enum LogType { Infomation, Warn, Error, Exception }

        public static void Info(string message) => Trace.WriteLine(message);
        public static void Record(LogType type, string message) => Trace.WriteLine(type + " " + message);
        public static void AddLog(LogInfoType type, string message) => Trace.WriteLine(type + " " + message);
    }
}
