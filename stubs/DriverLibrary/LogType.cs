// Stand-in for the maker's DriverLibrary.LogType: the kind of a log line (the Elisa pick writes with it).
namespace DriverLibrary
{
    public enum LogType { Infomation, Warn, Error, Exception }
}
