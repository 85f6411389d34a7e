// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    /// <summary>Message table read as <c>GlobalConfig.GlobalTable("Message.X")</c>; it returns the key.</summary>
    internal static partial class GlobalConfig
    {
        public static string GlobalTable(string key) => MessageLookup.Get(key);
    }
}
