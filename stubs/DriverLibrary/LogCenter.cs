// Stand-in for the maker's LogCenter logging library: lines are kept in memory.
using System.Collections.Generic;

namespace DriverLibrary
{
    public partial class LogCenter
    {
        public static LogCenter Instance { get; } = new LogCenter();
        public List<string> Lines { get; } = new List<string>();
        public void WriteLog(EnumLogType type, string source, string message) { lock (Lines) Lines.Add(type + " " + source + " " + message); }
    }
}
