// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal sealed partial class LanguageManager
    {
        private static readonly LanguageManager Shared = new LanguageManager();
        private LanguageManager() { }
        public static LanguageManager Instance => Shared;
        public string CurrentLanguage => MessageLookup.Get(nameof(CurrentLanguage));
        public static string GetValue(string key) => MessageLookup.Get(key);
    }
}
