// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class LanguagesHelper
    {
        public static string FindString(object language, string key) => MessageLookup.Get(key);
    }
}
