// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class LangRes
    {
        /// <summary>
        /// Each property asks MessageLookup.Get for its bare name. EmergencyStopped, NotHomed,
        /// NotInitialized and ParameterError here pass the same strings as the same-named members
        /// of Lang, so they look up the same keys.
        /// </summary>
        public static string AxisMoveError => MessageLookup.Get(nameof(AxisMoveError));
        public static string AxisSetNotFound => MessageLookup.Get(nameof(AxisSetNotFound));
        public static string EmergencyStopped => MessageLookup.Get(nameof(EmergencyStopped));
        public static string GripError => MessageLookup.Get(nameof(GripError));
        public static string GripForceName => MessageLookup.Get(nameof(GripForceName));
        /// <summary>
        /// GripperZMoveError is not Lang.GripperZMoveFailed: the last word differs, so the keys
        /// differ.
        /// </summary>
        public static string GripperZMoveError => MessageLookup.Get(nameof(GripperZMoveError));
        public static string JawMoveError => MessageLookup.Get(nameof(JawMoveError));
        public static string MaterialHeightError => MessageLookup.Get(nameof(MaterialHeightError));
        /// <summary>
        /// NeedleMoveError and ZAxisMoveError are separate keys from AxisMoveError above.
        /// </summary>
        public static string NeedleMoveError => MessageLookup.Get(nameof(NeedleMoveError));
        public static string NotHomed => MessageLookup.Get(nameof(NotHomed));
        public static string NotInitialized => MessageLookup.Get(nameof(NotInitialized));
        public static string ObjectInHandError => MessageLookup.Get(nameof(ObjectInHandError));
        public static string ParameterError => MessageLookup.Get(nameof(ParameterError));
        public static string ZAxisMoveError => MessageLookup.Get(nameof(ZAxisMoveError));
    }
}
