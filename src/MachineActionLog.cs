using System.Diagnostics;

namespace DriverLib.Engine
{
    /// <summary>Log of the mRNA machine's actions.</summary>
    internal static class MachineActionLog
    {
        public static void SaveLog(string message) => Trace.WriteLine(message);
    }
}
