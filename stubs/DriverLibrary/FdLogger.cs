// Stand-in for the maker's DriverLibrary.FdLogger logger: writes to the trace output.
namespace DriverLibrary
{
    public static partial class FdLogger
    {
        public static void Info(string message) => System.Diagnostics.Trace.WriteLine(message);
    }
}
