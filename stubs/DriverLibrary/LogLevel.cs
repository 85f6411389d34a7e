// Stand-in for the maker's DriverLibrary.LogLevel: log severities.
namespace DriverLibrary
{
    public enum LogLevel
    {
        DEBUG,
        Info,
        Warn,
        Error,
        Trace
    }
}
