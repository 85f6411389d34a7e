// Stand-in for the maker's DriverLibrary.eumLogLevel: log levels.
namespace DriverLibrary
{
    public enum eumLogLevel { Debug, Info, Warn, Error }
}
