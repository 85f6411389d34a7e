// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class ResManager
    {
        public static string GetString(string key) => MessageLookup.Get(key);
    }
}
