// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class GlobalMsgManager
    {
        public static string GetResourceValue(string key) => MessageLookup.Get(key);
    }
}
