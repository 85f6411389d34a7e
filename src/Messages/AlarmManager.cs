// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class AlarmManager
    {
        public static string Get(int key, params object[] args) => MessageLookup.Get(key.ToString(), args);
    }
}
