// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class SR
    {
        public static string Get(SRID key) => MessageLookup.Get(key.ToString());
    }
}
