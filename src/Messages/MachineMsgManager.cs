// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class MachineMsgManager
    {
        public static string GetResourceValue(string key) => MessageLookup.Get(key);
    }
}
