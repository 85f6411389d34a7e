// Stand-in for the maker's DriverLibrary log writer instance a machine keeps: writes to the trace output.
namespace DriverLibrary
{
    public partial class LogWriter
    {
        public void Info(string message) => System.Diagnostics.Trace.WriteLine(message);
    }
}
