// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal sealed partial class LanguageService
    {
        private static readonly LanguageService Shared = new LanguageService();
        private LanguageService() { }
        public static LanguageService Instance => Shared;
        public string this[string key] => MessageLookup.Get(key);
    }
}
