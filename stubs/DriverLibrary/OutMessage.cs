// Stand-in for the maker's DriverLibrary.OutMessage message panel: messages go to the trace output.
using System.Diagnostics;

namespace DriverLibrary
{
    public static partial class OutMessage
    {
        public static void AddInfoMsg(string message) => Trace.WriteLine(message);
    }
}
