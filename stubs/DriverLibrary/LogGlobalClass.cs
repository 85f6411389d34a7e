// Stand-in for the maker's DriverLibrary.LogGlobalClass: the global trace log.
namespace DriverLibrary
{
    public partial class LogGlobalClass
    {
        public static LogGlobalClass Instance { get; } = new LogGlobalClass();
        public void Trace(string message) => System.Diagnostics.Trace.WriteLine(message);
    }
}
