// Stand-in for the maker's DriverLibrary.LOG: a plain line written at info level.

namespace DriverLibrary
{
    public static partial class LOG
    {
        public static void Write(string message) => System.Diagnostics.Trace.WriteLine(message);
    

        public static void Write(eumLogLevel level, string message) => System.Diagnostics.Trace.WriteLine($"[{level}] {message}");
    
    }
}
