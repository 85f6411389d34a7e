// The one lookup behind every message table the engine reads; it returns keys (no message text is kept here).
namespace DriverLib.Engine
{
    /// <summary>
    /// The one lookup behind every message table: a message is its key. Arguments a caller formats
    /// into a message are appended after the key so that nothing the caller reports is lost.
    /// </summary>
    internal static partial class MessageLookup
    {
        internal static string Get(string key, params object[] args)
        {
            if (args == null || args.Length == 0) return key;
            return key + ": " + string.Join(", ", args);
        }
    }
}
