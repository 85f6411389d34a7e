// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class HxResources
    {
        public static string GetText(string key) => MessageLookup.Get(key);
    }
}
