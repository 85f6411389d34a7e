// Stand-in for the maker's DriverLibrary.Log logger: Log.Instance.Debug writes to the trace output.
namespace DriverLibrary
{
    public static partial class Log
    {
        public static LogWriter Instance { get; } = new LogWriter();
    }
}
