// Message table the engine reads; every member returns its key (no message text is kept here).
// The callers name this table in lower case, so the type keeps that name.
#pragma warning disable CS8981
namespace DriverLib.Engine
{
    internal static partial class resource
    {
        public static string GetString(string key) => MessageLookup.Get(key);
    }
}
