// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class InstrumentMessageStr
    {
        /// <summary>
        /// Keys include any trailing Str, so ActionIdStr looks up "ActionIdStr", not "ActionId".
        /// Dropping the suffix in a rename changes the key.
        /// </summary>
        public static string ActionIdStr => MessageLookup.Get(nameof(ActionIdStr));
        public static string AspirateDynamicLiquidStr => MessageLookup.Get(nameof(AspirateDynamicLiquidStr));
        public static string AspirateFailedStr => MessageLookup.Get(nameof(AspirateFailedStr));
        /// <summary>
        /// DisabledAxisMoveWithColRow, IncorrectParamFormat and IsEMGStoped have no Str suffix, and
        /// the key is still just the identifier. The suffix is not a rule the lookup relies on.
        /// </summary>
        public static string DisabledAxisMoveWithColRow => MessageLookup.Get(nameof(DisabledAxisMoveWithColRow));
        public static string IncorrectParamFormat => MessageLookup.Get(nameof(IncorrectParamFormat));
        public static string IsEMGStoped => MessageLookup.Get(nameof(IsEMGStoped));
        public static string MachineLLDFailedStr => MessageLookup.Get(nameof(MachineLLDFailedStr));
        /// <summary>
        /// The Machine…FailedStr run has one key per axis and action. For example,
        /// MachineXMoveFailedStr and MachineXYMoveFailedStr are two separate keys, and neither is
        /// built from the other.
        /// </summary>
        public static string MachineXBackFailedStr => MessageLookup.Get(nameof(MachineXBackFailedStr));
        public static string MachineXMoveFailedStr => MessageLookup.Get(nameof(MachineXMoveFailedStr));
        public static string MachineXYMoveFailedStr => MessageLookup.Get(nameof(MachineXYMoveFailedStr));
        public static string MachineXZResetFailedStr => MessageLookup.Get(nameof(MachineXZResetFailedStr));
        public static string MachineYBackFailedStr => MessageLookup.Get(nameof(MachineYBackFailedStr));
        public static string MachineYMoveFailedStr => MessageLookup.Get(nameof(MachineYMoveFailedStr));
        public static string MachineYResetFailedStr => MessageLookup.Get(nameof(MachineYResetFailedStr));
        public static string MachineZMoveFailedStr => MessageLookup.Get(nameof(MachineZMoveFailedStr));
        /// <summary>
        /// MachineZMoveToAspPosFailedStr and MachineZMoveToTouchPosFailedStr are separate from
        /// MachineZMoveFailedStr; each longer name is its own key.
        /// </summary>
        public static string MachineZMoveToAspPosFailedStr => MessageLookup.Get(nameof(MachineZMoveToAspPosFailedStr));
        public static string MachineZMoveToTouchPosFailedStr => MessageLookup.Get(nameof(MachineZMoveToTouchPosFailedStr));
        public static string MachineZResetFailedStr => MessageLookup.Get(nameof(MachineZResetFailedStr));
        public static string MixAspirateFailedStr => MessageLookup.Get(nameof(MixAspirateFailedStr));
        public static string MixDispenseFailedStr => MessageLookup.Get(nameof(MixDispenseFailedStr));
        /// <summary>
        /// MixVolOverRangeStr and SuckAndDispVolOverRangeStr are distinct keys. They are not shared
        /// with the mix members of KitMsgRes.M5000, whose names differ.
        /// </summary>
        public static string MixVolOverRangeStr => MessageLookup.Get(nameof(MixVolOverRangeStr));
        public static string NotExistArmStr => MessageLookup.Get(nameof(NotExistArmStr));
        public static string NotHomedStr => MessageLookup.Get(nameof(NotHomedStr));
        public static string NotInitializedStr => MessageLookup.Get(nameof(NotInitializedStr));
        public static string PositionStr => MessageLookup.Get(nameof(PositionStr));
        /// <summary>
        /// The key is "SXStartHightOverSXEndHightStr" exactly as spelled, so changing a letter
        /// points the property at a different key.
        /// </summary>
        public static string SXStartHightOverSXEndHightStr => MessageLookup.Get(nameof(SXStartHightOverSXEndHightStr));
        public static string SuckAndDispVolOverRangeStr => MessageLookup.Get(nameof(SuckAndDispVolOverRangeStr));
        public static string TipNotMoundStr => MessageLookup.Get(nameof(TipNotMoundStr));
        public static string TipUpDownFailedStr => MessageLookup.Get(nameof(TipUpDownFailedStr));
        public static string TprFailedStr => MessageLookup.Get(nameof(TprFailedStr));
    }
}
