// Stand-in for the maker's DriverLibrary.Logger: formatted debug lines (T200).
namespace DriverLibrary
{
    public static partial class Logger
    {
        public static void DebugFormat(string format, params object[] args) =>
            System.Diagnostics.Trace.WriteLine(args == null || args.Length == 0 ? format : string.Format(format, args));
    }
}
