// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine.S4HGQnLQWYHJlNdesNX
{
    /// <summary>Hidden strings: each id gives back its own text (the id), never a decoded string.</summary>
    internal static partial class O19GKiLbghTGXBtX7BZ
    {
        internal static string HbQa4VotRen(int id) => MessageLookup.Get(id.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }
}
