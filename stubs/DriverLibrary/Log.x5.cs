// Stand-in for the maker's DriverLibrary.Log: its NLog helper's run-time trace (X5 LoadTip).
namespace DriverLibrary
{
    public static partial class Log
    {
        public static partial class NLogHelper
        {
            public static void writertc(string message) => System.Diagnostics.Trace.WriteLine(message);
        }
    }
}
