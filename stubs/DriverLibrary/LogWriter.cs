// Stand-in for the maker's DriverLibrary log writer: Debug writes the line (formatted when arguments are
// given) to the trace output.

namespace DriverLibrary
{
    public partial class LogWriter
    {
        public void Debug(string format, params object[] args) => System.Diagnostics.Trace.WriteLine(args == null || args.Length == 0 ? format : string.Format(format, args));
    

        public void RunInfo(string message) => System.Diagnostics.Trace.WriteLine(message);
    

        public void Info(string message) => System.Diagnostics.Trace.WriteLine(message);
    
    }
}
