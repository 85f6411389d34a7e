// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    /// <summary>Message lookups the code calls on a key string; each returns the key.</summary>
    internal static partial class StringMessageExtensions
    {
        public static string GetLanguageInfo(this string key) => MessageLookup.Get(key);
        public static string GetLocalString(this string key) => MessageLookup.Get(key);
        public static string lg(this string key, object owner) => MessageLookup.Get(key);
        public static string Loadstr(this string key, params object[] args) => MessageLookup.Get(key, args);
    }
}
