// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    /// <summary>Message table read as <c>DLL.Common.Instance().GetString("key")</c>; it returns the key.</summary>
    internal static partial class DLL
    {
        public sealed partial class Common
        {
            private static readonly Common Shared = new Common();
            private Common() { }
            public static Common Instance() => Shared;
            public string GetString(string key) => MessageLookup.Get(key);
        }
    }
}
