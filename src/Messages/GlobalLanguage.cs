// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class GlobalLanguage
    {
        public static string GetContent(string key) => MessageLookup.Get(key);
    }
}
