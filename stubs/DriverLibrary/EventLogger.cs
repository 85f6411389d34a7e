// Stand-in for the maker's DriverLibrary.EventLogger: the event log, written to the trace output.
using System.Diagnostics;

namespace DriverLibrary
{
    public partial class EventLogger
    {
        public static EventLogger Instance { get; } = new EventLogger();
        public void WriteMsg(string message) => Trace.WriteLine(message);
    }
}
