// Stand-in for the maker's DriverLibrary.Logger: the X9 measurement log line.
namespace DriverLibrary
{
    public static partial class Logger
    {
        public static void SaveLog(string message) => System.Diagnostics.Trace.WriteLine(message);
    }
}
