// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class MultiLanguageConvert
    {
        /// <summary>
        /// Each getter calls MessageLookup.Get with only its own name; with no arguments Get
        /// returns the key unchanged, so ArmTooLow gives "ArmTooLow" on every read.
        /// </summary>
        public static string ArmTooLow => MessageLookup.Get(nameof(ArmTooLow));
        public static string ChannelInsufficientLiquid => MessageLookup.Get(nameof(ChannelInsufficientLiquid));
        public static string DeviceEMGStop => MessageLookup.Get(nameof(DeviceEMGStop));
        public static string DeviceNotInitialize => MessageLookup.Get(nameof(DeviceNotInitialize));
        public static string DeviceUnZero => MessageLookup.Get(nameof(DeviceUnZero));
        public static string DispenseVolumeSetWrong => MessageLookup.Get(nameof(DispenseVolumeSetWrong));
        /// <summary>
        /// Upper-case keys are returned exactly as declared: this getter returns
        /// "EXCEEDING_LIQUID_SUCTION_UPPER_LIMIT", and renaming it changes that text.
        /// </summary>
        public static string EXCEEDING_LIQUID_SUCTION_UPPER_LIMIT => MessageLookup.Get(nameof(EXCEEDING_LIQUID_SUCTION_UPPER_LIMIT));
        public static string ExistDirtyTip => MessageLookup.Get(nameof(ExistDirtyTip));
        public static string HEAD_LIQUID_VOLUME_CALIBRATION_FAILURE => MessageLookup.Get(nameof(HEAD_LIQUID_VOLUME_CALIBRATION_FAILURE));
        public static string IncorrectDispenseConfiguration => MessageLookup.Get(nameof(IncorrectDispenseConfiguration));
        public static string MixAspirateFailed => MessageLookup.Get(nameof(MixAspirateFailed));
        public static string MixDispenseFailed => MessageLookup.Get(nameof(MixDispenseFailed));
        public static string MixParamsOutOfRange => MessageLookup.Get(nameof(MixParamsOutOfRange));
        /// <summary>
        /// This is a message key like the others; the returned string is the name, not a state
        /// value, so comparing it with a device state only compares two pieces of text.
        /// </summary>
        public static string RT_DEVICE_STATE_IDLE => MessageLookup.Get(nameof(RT_DEVICE_STATE_IDLE));
        public static string ReturnMediaWrong => MessageLookup.Get(nameof(ReturnMediaWrong));
        public static string SetUpUfailed => MessageLookup.Get(nameof(SetUpUfailed));
        public static string SterilizingModuleFault => MessageLookup.Get(nameof(SterilizingModuleFault));
        /// <summary>
        /// The spelling of the identifier is the text returned, so any caller matching on this
        /// message must use "XXYAxixMoveUnknownErr" as written.
        /// </summary>
        public static string XXYAxixMoveUnknownErr => MessageLookup.Get(nameof(XXYAxixMoveUnknownErr));
        public static string ZAxixMoveToMixPosErr => MessageLookup.Get(nameof(ZAxixMoveToMixPosErr));
        public static string ZAxixMoveUnknownErr => MessageLookup.Get(nameof(ZAxixMoveUnknownErr));
    }
}
