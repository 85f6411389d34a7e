// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class MachineLanguage
    {
        public static partial class MachineLanguageType
        {
            /// <summary>
            /// MachineLanguageType10 and MachineLanguageType9 keep the full prefix in their keys.
            /// They are reached as MachineLanguage.MachineLanguageType.MachineLanguageType10.
            /// </summary>
            public static string MachineLanguageType10 => MessageLookup.Get(nameof(MachineLanguageType10));
            public static string MachineLanguageType9 => MessageLookup.Get(nameof(MachineLanguageType9));
            /// <summary>
            /// types0 to types11 are twelve members listed in text order (types0, types1, types10,
            /// types11, types2 …). Each sends a short key such as "types3", with no class prefix.
            /// </summary>
            public static string types0 => MessageLookup.Get(nameof(types0));
            public static string types1 => MessageLookup.Get(nameof(types1));
            public static string types10 => MessageLookup.Get(nameof(types10));
            public static string types11 => MessageLookup.Get(nameof(types11));
            public static string types2 => MessageLookup.Get(nameof(types2));
            public static string types3 => MessageLookup.Get(nameof(types3));
            public static string types4 => MessageLookup.Get(nameof(types4));
            public static string types5 => MessageLookup.Get(nameof(types5));
            public static string types6 => MessageLookup.Get(nameof(types6));
            public static string types7 => MessageLookup.Get(nameof(types7));
            public static string types8 => MessageLookup.Get(nameof(types8));
            public static string types9 => MessageLookup.Get(nameof(types9));
        }
    }
}
