// Stand-in for the maker's Hlog logger: writes "source: message" to the trace output.
namespace DriverLibrary
{
    public static partial class Hlog
    {
        public static void Info(string source, string message) => System.Diagnostics.Trace.WriteLine(source + ": " + message);
    }
}
