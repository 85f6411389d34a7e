// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class language_UI
    {
        /// <summary>
        /// Each key carries the ENGINE_ prefix as written and is looked up again on every read.
        /// </summary>
        public static string ENGINE_EMERGENCESTOP => MessageLookup.Get(nameof(ENGINE_EMERGENCESTOP));
        public static string ENGINE_GRIPCLOSEFAIL => MessageLookup.Get(nameof(ENGINE_GRIPCLOSEFAIL));
        public static string ENGINE_GRIPFRONTMOVEFAIL => MessageLookup.Get(nameof(ENGINE_GRIPFRONTMOVEFAIL));
        public static string ENGINE_GRIPOPENFAIL => MessageLookup.Get(nameof(ENGINE_GRIPOPENFAIL));
        public static string ENGINE_GRIPPER => MessageLookup.Get(nameof(ENGINE_GRIPPER));
        public static string ENGINE_MOVENORMAL => MessageLookup.Get(nameof(ENGINE_MOVENORMAL));
        /// <summary>
        /// ENGINE_NOHOME and ENGINE_NOINITIALIZE are keys of their own, apart from the not-home and
        /// not-initialized entries in language and Strings.
        /// </summary>
        public static string ENGINE_NOHOME => MessageLookup.Get(nameof(ENGINE_NOHOME));
        public static string ENGINE_NOINITIALIZE => MessageLookup.Get(nameof(ENGINE_NOINITIALIZE));
        public static string ENGINE_TIPNOTHAND => MessageLookup.Get(nameof(ENGINE_TIPNOTHAND));
        public static string ENGINE_TRANSHZPATIALNORMAL => MessageLookup.Get(nameof(ENGINE_TRANSHZPATIALNORMAL));
        public static string ENGINE_TRANSYEND => MessageLookup.Get(nameof(ENGINE_TRANSYEND));
        public static string ENGINE_UNKNOWERROR => MessageLookup.Get(nameof(ENGINE_UNKNOWERROR));
        public static string ENGINE_VMOVEFAIL => MessageLookup.Get(nameof(ENGINE_VMOVEFAIL));
        public static string ENGINE_XZNORMAL => MessageLookup.Get(nameof(ENGINE_XZNORMAL));
        public static string ENGINE_ZDOWNBELOWZDOWNTIPWARNING => MessageLookup.Get(nameof(ENGINE_ZDOWNBELOWZDOWNTIPWARNING));
        /// <summary>
        /// The lower-case tail is kept in the key, so the lookup receives ENGINE_gripforce with
        /// that mixed case.
        /// </summary>
        public static string ENGINE_gripforce => MessageLookup.Get(nameof(ENGINE_gripforce));
        /// <summary>
        /// This member is not prefixed with ENGINE_, but it goes through the same MessageLookup.Get
        /// as the rest of the table.
        /// </summary>
        public static string MESSAGE_PARAMIS00 => MessageLookup.Get(nameof(MESSAGE_PARAMIS00));
    }
}
