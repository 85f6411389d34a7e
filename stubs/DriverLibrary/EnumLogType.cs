// Stand-in for the maker's LogCenter log levels.
namespace DriverLibrary
{
    public enum EnumLogType { Debug, Info, Warn, Error }
}
