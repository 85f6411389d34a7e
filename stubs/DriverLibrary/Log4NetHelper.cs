// Stand-in for the maker's DriverLibrary.Log4NetHelper: debug lines go to the trace output.
namespace DriverLibrary
{
    public partial class Log4NetHelper
    {
        private static readonly Log4NetHelper instance = new Log4NetHelper();
        public static Log4NetHelper GetInstance() => instance;
        public void Debug(string message) => System.Diagnostics.Trace.WriteLine(message);
    }
}
