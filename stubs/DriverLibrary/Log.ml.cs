using System.Diagnostics;

namespace DriverLibrary
{
    public static partial class Log
    {
        public static void Log_info(string message) => Trace.WriteLine(message);
    }
}
