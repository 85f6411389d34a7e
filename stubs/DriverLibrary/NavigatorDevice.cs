// Stand-in for the maker's DriverLibrary.NavigatorDevice trace log: writes to the trace output.
namespace DriverLibrary
{
    public static partial class NavigatorDevice
    {
        public static void Trace(string message) => System.Diagnostics.Trace.WriteLine(message);
    }
}
