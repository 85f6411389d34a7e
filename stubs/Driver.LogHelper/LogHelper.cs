// Stand-in for the maker's Driver.LogHelper.LogHelper: the T200 job log, kept in memory.
using System.Collections.Generic;

namespace Driver.LogHelper
{
    public static partial class LogHelper
    {
        public static List<string> Lines { get; } = new List<string>();
        public static void Info(string message) => Lines.Add(message);
    }
}
