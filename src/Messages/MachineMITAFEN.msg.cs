// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    public partial class MachineMITAFEN
    {
        /// <summary>The texts OpenTubeCap reports (CultureInfo.GetText(key, args...)): a text is its key and its arguments.</summary>
        protected static class CultureInfo
        {
            public static string GetText(string key, params object[] args) => MessageLookup.Get(key, args);
        }
    }
}
