// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class IOOutPutMap
    {
        public static string Key项还未设置 => MessageLookup.Get(nameof(Key项还未设置));
    }
}
