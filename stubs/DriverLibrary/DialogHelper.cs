// Stand-in for the maker's DriverLibrary.DialogHelper: no window is shown; the text goes to the trace output.
using System.Diagnostics;

namespace DriverLibrary
{
    public static partial class DialogHelper
    {
        public static void ShowNavigationDialog(string message) => Trace.WriteLine(message);
    }
}
