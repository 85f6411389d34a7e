// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class ResourceCulture
    {
        public static string GetContent(string key, params object[] args) => MessageLookup.Get(key, args);
    }
}
