// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    /// <summary>The MITAFEN job log and its hidden strings (each id gives back its own text, the id).</summary>
    internal static partial class FZlog
    {
        internal static JobLogWriter Cylog() => new JobLogWriter();

        internal sealed partial class JobLogWriter
        {
            internal void QW(string message) => DriverManager.LogHelper.Info(message);
        }

        internal static partial class FLKlmfKZv7Cd10MNXTb
        {
            internal static string A2XUIUGS34CI03SCJSlMXpi(int id) => MessageLookup.Get(id.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}
