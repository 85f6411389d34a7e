// Stand-in for the maker's DriverManager.LogHelper: its lower-case info writer (X5 jobs).
namespace DriverManager
{
    public static partial class LogHelper
    {
        public static void info(string message) => Info(message);
    }
}
