// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class LogNet
    {
        public static string GetLocStr(string key) => MessageLookup.Get(key);
    }
}
