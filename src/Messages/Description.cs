// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class Description
    {
        /// <summary>
        /// Each key is the code-like identifier itself, such as "MC10028". The codes are only
        /// names; nothing here reads their letters or digits. Adding a code means adding a property
        /// whose name is the exact key wanted.
        /// </summary>
        public static string MC10028 => MessageLookup.Get(nameof(MC10028));
        public static string MC10163 => MessageLookup.Get(nameof(MC10163));
        public static string MD02016 => MessageLookup.Get(nameof(MD02016));
        public static string MD03026 => MessageLookup.Get(nameof(MD03026));
        public static string MD03086 => MessageLookup.Get(nameof(MD03086));
        public static string MD04072 => MessageLookup.Get(nameof(MD04072));
        public static string MR10010 => MessageLookup.Get(nameof(MR10010));
        public static string MR10012 => MessageLookup.Get(nameof(MR10012));
        public static string MR10020 => MessageLookup.Get(nameof(MR10020));
        public static string MR10032 => MessageLookup.Get(nameof(MR10032));
        public static string MR10040 => MessageLookup.Get(nameof(MR10040));
        public static string MR10060 => MessageLookup.Get(nameof(MR10060));
        /// <summary>
        /// MT30186 and MT30187 differ by one digit, so a slip in the name swaps which key is asked
        /// for.
        /// </summary>
        public static string MT30186 => MessageLookup.Get(nameof(MT30186));
        public static string MT30187 => MessageLookup.Get(nameof(MT30187));
    }
}
