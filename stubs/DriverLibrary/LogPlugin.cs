// Stand-in for the maker's LogPlugin logging library: lines are kept in memory.
using System.Collections.Generic;

namespace DriverLibrary
{
    public static partial class LogPlugin
    {
        public static List<string> Lines { get; } = new List<string>();
        public static void Log(string message) { lock (Lines) Lines.Add(message); }
    }
}
