// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class StringResource
    {
        /// <summary>
        /// Each static getter calls MessageLookup.Get with only its name, so
        /// StringResource.Localize_Arm returns "Localize_Arm" on every read.
        /// </summary>
        public static string Localize_Arm => MessageLookup.Get(nameof(Localize_Arm));
        public static string Localize_ArmIDError => MessageLookup.Get(nameof(Localize_ArmIDError));
        public static string Localize_AxisRespond_XYZ_NoRespond => MessageLookup.Get(nameof(Localize_AxisRespond_XYZ_NoRespond));
        public static string Localize_AxisRespond_Z_NoRespond => MessageLookup.Get(nameof(Localize_AxisRespond_Z_NoRespond));
        public static string Localize_FailDropTip => MessageLookup.Get(nameof(Localize_FailDropTip));
        public static string Localize_FailNeedExitEMGStop => MessageLookup.Get(nameof(Localize_FailNeedExitEMGStop));
        public static string Localize_FailNeedInitialize => MessageLookup.Get(nameof(Localize_FailNeedInitialize));
        public static string Localize_FailSMove => MessageLookup.Get(nameof(Localize_FailSMove));
        /// <summary>
        /// No well number or limit is attached: this returns exactly "Localize_FailWellNumberMore",
        /// and any figures must be appended by the caller.
        /// </summary>
        public static string Localize_FailWellNumberMore => MessageLookup.Get(nameof(Localize_FailWellNumberMore));
        public static string Localize_FailZMove => MessageLookup.Get(nameof(Localize_FailZMove));
        /// <summary>
        /// Localize_Tag is a message key like the rest, so reading it returns the plain text
        /// "Localize_Tag".
        /// </summary>
        public static string Localize_Tag => MessageLookup.Get(nameof(Localize_Tag));
    }
}
