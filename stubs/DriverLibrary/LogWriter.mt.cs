// Stand-in for the maker's DriverLibrary log writer: the run-log line MachineSH writes, to the trace output.
namespace DriverLibrary
{
    public partial class LogWriter
    {
        public void RunInfo(string message) => System.Diagnostics.Trace.WriteLine(message);
    }
}
