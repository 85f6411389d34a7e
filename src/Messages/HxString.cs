// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class HxString
    {
        /// <summary>
        /// Every getter makes a fresh call to MessageLookup.Get with its own name. Nothing here
        /// stores the result, so each read of a property repeats the lookup.
        /// </summary>
        public static string ArmId => MessageLookup.Get(nameof(ArmId));
        public static string CantDispenseMixViodCubage => MessageLookup.Get(nameof(CantDispenseMixViodCubage));
        public static string CantFoundAxesSet => MessageLookup.Get(nameof(CantFoundAxesSet));
        public static string CantGoToTipAirHeightMoreZeroPosition => MessageLookup.Get(nameof(CantGoToTipAirHeightMoreZeroPosition));
        public static string CantMixViodCubageForVolume => MessageLookup.Get(nameof(CantMixViodCubageForVolume));
        public static string CantMoveToTireCircles => MessageLookup.Get(nameof(CantMoveToTireCircles));
        public static string CantPreAspirate => MessageLookup.Get(nameof(CantPreAspirate));
        /// <summary>
        /// CantPreAspirate and CantPreAspirateCache look up different keys. One identifier being a
        /// prefix of another has no effect on the key.
        /// </summary>
        public static string CantPreAspirateCache => MessageLookup.Get(nameof(CantPreAspirateCache));
        public static string CantResetToCleanPosition => MessageLookup.Get(nameof(CantResetToCleanPosition));
        public static string CantResetToTipMoundPosition => MessageLookup.Get(nameof(CantResetToTipMoundPosition));
        public static string CantSetProportionVolume => MessageLookup.Get(nameof(CantSetProportionVolume));
        public static string CantToCheckingPosition => MessageLookup.Get(nameof(CantToCheckingPosition));
        public static string DetectAxisAtHome => MessageLookup.Get(nameof(DetectAxisAtHome));
        /// <summary>
        /// The four HXs000 entries differ only in their suffix, giving the keys "HXs000_0_0",
        /// "HXs000_0_01", "HXs000_0_02" and "HXs000_0_03". Each must keep its exact spelling to
        /// keep its key.
        /// </summary>
        public static string HXs000_0_0 => MessageLookup.Get(nameof(HXs000_0_0));
        public static string HXs000_0_01 => MessageLookup.Get(nameof(HXs000_0_01));
        public static string HXs000_0_02 => MessageLookup.Get(nameof(HXs000_0_02));
        public static string HXs000_0_03 => MessageLookup.Get(nameof(HXs000_0_03));
        /// <summary>
        /// MachinNotGoHome and MachinNotInit use the identifiers as spelled. The key follows the
        /// spelling, so editing it moves the property to another key.
        /// </summary>
        public static string MachinNotGoHome => MessageLookup.Get(nameof(MachinNotGoHome));
        public static string MachinNotInit => MessageLookup.Get(nameof(MachinNotInit));
        public static string MustSetCircleNumberAndCircleSpeed => MessageLookup.Get(nameof(MustSetCircleNumberAndCircleSpeed));
        public static string NeedCloseCheckVolume => MessageLookup.Get(nameof(NeedCloseCheckVolume));
        /// <summary>
        /// NeedLoadTips, NeedMoveAxis and NeedUnEMStop share a prefix but are three separate keys.
        /// </summary>
        public static string NeedLoadTips => MessageLookup.Get(nameof(NeedLoadTips));
        public static string NeedMoveAxis => MessageLookup.Get(nameof(NeedMoveAxis));
        public static string NeedUnEMStop => MessageLookup.Get(nameof(NeedUnEMStop));
    }
}
