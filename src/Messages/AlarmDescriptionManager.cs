// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class AlarmDescriptionManager
    {
        public static string XMLDesc => MessageLookup.Get(nameof(XMLDesc));
    }
}
