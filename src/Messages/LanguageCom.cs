// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class LanguageCom
    {
        public static string GetLanguageValueByKey(string key, string defaultText) => MessageLookup.Get(key);
    }
}
