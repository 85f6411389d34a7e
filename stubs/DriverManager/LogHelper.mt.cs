// Stand-in for the maker's DriverManager.LogHelper: the log text table returns its key.
namespace DriverManager
{
    public static partial class LogHelper
    {
        public static string GetLogText(string key) => key;
    }
}
