// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class I18N
    {
        public static string Translate(int key) => MessageLookup.Get(key.ToString());
    }
}
