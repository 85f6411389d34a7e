// Stand-in for the maker's DriverLibrary log writer: Debug writes the formatted line to the trace output.
namespace DriverLibrary
{
    public partial class LogWriter
    {
        public void Debug(string format, params object[] args) => System.Diagnostics.Trace.WriteLine(string.Format(format, args));
    }
}
