// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class LibraryLocalization
    {
        public static string GetText(int key, params object[] args) => MessageLookup.Get(key.ToString(), args);
    }
}
