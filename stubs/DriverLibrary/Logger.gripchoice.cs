// Stand-in for the maker's DriverLibrary.Logger: Debug writes to the trace output.
namespace DriverLibrary
{
    public static partial class Logger
    {
        public static void Debug(string message) => System.Diagnostics.Trace.WriteLine(message);
    }
}
