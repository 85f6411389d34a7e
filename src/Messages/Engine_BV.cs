// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class Engine_BV
    {
        public static string CultureplateDM => MessageLookup.Get(nameof(CultureplateDM));
    }
}
