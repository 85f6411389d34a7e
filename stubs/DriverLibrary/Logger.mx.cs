// Stand-in for the maker's DriverLibrary.Logger logging helper: writes to the trace output.
namespace DriverLibrary
{
    public static partial class Logger
    {
        public static void Write(string message) => System.Diagnostics.Trace.WriteLine(message);
    }
}
