using System.Diagnostics;

namespace DriverLib.Engine
{
    /// <summary>The engine's log of the X5 jobs: writes to the trace output.</summary>
    public static class HLogger
    {
        public static void Info(string message) => Trace.WriteLine(message);
    }
}
