// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class Engine_RM
    {
        /// <summary>
        /// Each getter looks up its own identifier as the key at every read;
        /// CM_DistanceMeasureIsNull asks for "CM_DistanceMeasureIsNull". The "IsNull" in the name
        /// is part of the key text only; this getter checks nothing for null.
        /// </summary>
        public static string CM_DistanceMeasureIsNull => MessageLookup.Get(nameof(CM_DistanceMeasureIsNull));
        public static string Coating => MessageLookup.Get(nameof(Coating));
        public static string DriverNotSelected => MessageLookup.Get(nameof(DriverNotSelected));
        public static string EmergencyStop => MessageLookup.Get(nameof(EmergencyStop));
        public static string GetDistanceFail => MessageLookup.Get(nameof(GetDistanceFail));
        public static string InterruptPickupTips_MoveFail => MessageLookup.Get(nameof(InterruptPickupTips_MoveFail));
        public static string ParamInvalid => MessageLookup.Get(nameof(ParamInvalid));
        public static string PickupTips_MoveFail => MessageLookup.Get(nameof(PickupTips_MoveFail));
        public static string PickupTips_OriginFail => MessageLookup.Get(nameof(PickupTips_OriginFail));
        /// <summary>
        /// Case and underscores are kept exactly, so this asks for
        /// "SIMO_Error_MoreCDRangeDistance". Any rename changes the requested key.
        /// </summary>
        public static string SIMO_Error_MoreCDRangeDistance => MessageLookup.Get(nameof(SIMO_Error_MoreCDRangeDistance));
        public static string TeachingPoints_MoveFail => MessageLookup.Get(nameof(TeachingPoints_MoveFail));
        public static string TipsIsNotAllHere => MessageLookup.Get(nameof(TipsIsNotAllHere));
        public static string UnHomed => MessageLookup.Get(nameof(UnHomed));
        /// <summary>
        /// UnInitialized and UnHomed are separate keys from any similarly named members in other
        /// classes here. Each class builds its keys from its own identifiers only.
        /// </summary>
        public static string UnInitialized => MessageLookup.Get(nameof(UnInitialized));
    }
}
