// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class SH_LanguageHelper
    {
        public static string GetStringALanguage(int key) => MessageLookup.Get(key.ToString());
    }
}
