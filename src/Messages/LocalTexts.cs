// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    /// <summary>A machine's local text table (ToText()._local(key)): a text is its key.</summary>
    internal sealed partial class LocalTexts
    {
        internal string _local(string key) => MessageLookup.Get(key);
    }
}
