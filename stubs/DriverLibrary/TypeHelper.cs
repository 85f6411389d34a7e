// Stand-in for the maker's DriverLibrary.TypeHelper: its log-to-file call; writes to Trace.
namespace DriverLibrary
{
    public static partial class TypeHelper
    {
        public static void WriteLogInFile(string message) => System.Diagnostics.Trace.WriteLine(message);
    }
}
