// Stand-in for the maker's DriverLibrary.GlobalCultureLogger: writes to the trace output.
namespace DriverLibrary
{
    public static partial class GlobalCultureLogger
    {
        public static void SpecialString(string message) => System.Diagnostics.Trace.WriteLine(message);
    }
}
