// Stand-in piece for DriverLibrary.Log (Elisa): formatted info line.
namespace DriverLibrary
{
    public static partial class Log
    {
        public static void InfoFormat(string format, params object[] args) => Info(args.Length == 0 ? format : string.Format(format, args));
    }
}
