// Stand-in for the maker's DriverManager.LogHelper: the info form the aspirate job writes with.
namespace DriverManager
{
    public static partial class LogHelper
    {
        public static void LogInfo(string message) => Info(message);
    }
}
