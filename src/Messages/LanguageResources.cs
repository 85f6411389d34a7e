// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class LanguageResources
    {
        /// <summary>
        /// Key equals the property name here too: ArmIdError sends "ArmIdError". Because the key
        /// comes from nameof, renaming any member of this table silently changes which message it
        /// looks up.
        /// </summary>
        public static string ArmIdError => MessageLookup.Get(nameof(ArmIdError));
        public static string AspirateFailed => MessageLookup.Get(nameof(AspirateFailed));
        public static string DispenseFailed => MessageLookup.Get(nameof(DispenseFailed));
        public static string DispenseZMoveFailed => MessageLookup.Get(nameof(DispenseZMoveFailed));
        public static string EmergencyStop => MessageLookup.Get(nameof(EmergencyStop));
        public static string GripperOpenFailed => MessageLookup.Get(nameof(GripperOpenFailed));
        public static string GripperZMoveFailed => MessageLookup.Get(nameof(GripperZMoveFailed));
        public static string LiquidDetectAbort => MessageLookup.Get(nameof(LiquidDetectAbort));
        public static string LiquidDetectFailed => MessageLookup.Get(nameof(LiquidDetectFailed));
        public static string LiquidNotEnough => MessageLookup.Get(nameof(LiquidNotEnough));
        public static string NotHomed => MessageLookup.Get(nameof(NotHomed));
        public static string NotInitialized => MessageLookup.Get(nameof(NotInitialized));
        /// <summary>
        /// ParamError sends "ParamError", the same key as the ParamError() extension method in
        /// LanguageMessages, so both routes ask MessageLookup for the same entry.
        /// </summary>
        public static string ParamError => MessageLookup.Get(nameof(ParamError));
        public static string SetVelocityFailed => MessageLookup.Get(nameof(SetVelocityFailed));
        public static string TipNotMounted => MessageLookup.Get(nameof(TipNotMounted));
        public static string TipVolumeExceeded => MessageLookup.Get(nameof(TipVolumeExceeded));
        public static string TipYMoveFailed => MessageLookup.Get(nameof(TipYMoveFailed));
        public static string TipZMoveFailed => MessageLookup.Get(nameof(TipZMoveFailed));
        public static string TravelHeightError => MessageLookup.Get(nameof(TravelHeightError));
        public static string VolumeError => MessageLookup.Get(nameof(VolumeError));
        /// <summary>
        /// XMoveFailed, XMoveTimeout, XOffsetMoveFailed and XYMoveFailed are four distinct keys;
        /// choosing among them at a call site decides which message is reported.
        /// </summary>
        public static string XMoveFailed => MessageLookup.Get(nameof(XMoveFailed));
        public static string XMoveTimeout => MessageLookup.Get(nameof(XMoveTimeout));
        public static string XOffsetMoveFailed => MessageLookup.Get(nameof(XOffsetMoveFailed));
        public static string XYMoveFailed => MessageLookup.Get(nameof(XYMoveFailed));
        public static string ZAxisMoveFailed => MessageLookup.Get(nameof(ZAxisMoveFailed));
        /// <summary>
        /// ZSafeMoveFailed and ZAxisMoveFailed are separate keys, just like TipZMoveFailed and
        /// DispenseZMoveFailed above.
        /// </summary>
        public static string ZSafeMoveFailed => MessageLookup.Get(nameof(ZSafeMoveFailed));
    }
}
