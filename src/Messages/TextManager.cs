// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class TextManager
    {
        public static string GetAlarmTypeString(System.Enum key) => MessageLookup.Get(key?.ToString());
    }
}
