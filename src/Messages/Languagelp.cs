// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class Languagelp
    {
        public static string GetValue(int key) => MessageLookup.Get(key.ToString());
    }
}
