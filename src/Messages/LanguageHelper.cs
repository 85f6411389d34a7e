// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class LanguageHelper
    {
        public static string GetText(string key) => MessageLookup.Get(key);
        public static string Load() => MessageLookup.Get(nameof(Load));
        public static string QueryString(string key) => MessageLookup.Get(key);
    }
}
