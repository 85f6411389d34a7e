// Stand-in for the maker's DriverManager.LogHelper: the member the T400 machine (MachineT400) calls; writes to Trace.
namespace DriverManager
{
    public static partial class LogHelper
    {
        public static void StateInfo(string message) => System.Diagnostics.Trace.WriteLine(message);
    }
}
