// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class LanguageStrRes
    {
        /// <summary>
        /// Static properties that send their own names as keys through nameof, for example
        /// "ArmErrorSMove"; renaming one changes the key.
        /// </summary>
        public static string ArmErrorSMove => MessageLookup.Get(nameof(ArmErrorSMove));
        public static string ArmErrorUnload => MessageLookup.Get(nameof(ArmErrorUnload));
        public static string ArmErrorZMove => MessageLookup.Get(nameof(ArmErrorZMove));
        public static string Info12 => MessageLookup.Get(nameof(Info12));
        public static string PipetAlarm => MessageLookup.Get(nameof(PipetAlarm));
        public static string PipetNoArg => MessageLookup.Get(nameof(PipetNoArg));
        public static string PipetNoArm => MessageLookup.Get(nameof(PipetNoArm));
        public static string PipetNoArmInit => MessageLookup.Get(nameof(PipetNoArmInit));
        public static string PipetNoEnd => MessageLookup.Get(nameof(PipetNoEnd));
        public static string PipetNoError => MessageLookup.Get(nameof(PipetNoError));
        public static string PipetNoInit => MessageLookup.Get(nameof(PipetNoInit));
        public static string PipetSRange => MessageLookup.Get(nameof(PipetSRange));
        /// <summary>
        /// The V1 prefix is part of the identifier, so the keys are "V1PipetS" and "V1ZMove"
        /// exactly.
        /// </summary>
        public static string V1PipetS => MessageLookup.Get(nameof(V1PipetS));
        public static string V1ZMove => MessageLookup.Get(nameof(V1ZMove));
    }
}
