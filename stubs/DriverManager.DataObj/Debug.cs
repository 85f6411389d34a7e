// Stand-in for the maker's DriverManager.DataObj.Debug: its debug log; writes to Trace.
namespace DriverManager.DataObj
{
    public static partial class Debug
    {
        public static void Log(string message) => System.Diagnostics.Trace.WriteLine(message);
    }
}
