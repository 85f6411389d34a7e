// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class Tips
    {
        public static string Get(string key) => MessageLookup.Get(key);
    }
}
