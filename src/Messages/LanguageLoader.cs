// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class LanguageLoader
    {
        public static string GetLanguage(string key) => MessageLookup.Get(key);
    }
}
