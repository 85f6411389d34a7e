// Stand-in for the maker's DriverManager.LogHelper: its shared writer instance (X9 jobs log through it).
namespace DriverManager
{
    public static partial class LogHelper
    {
        public static global::DriverLibrary.LogWriter logHelper { get; } = new global::DriverLibrary.LogWriter();
    }
}
