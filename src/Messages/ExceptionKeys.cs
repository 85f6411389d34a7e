// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class ExceptionKeys
    {
        /// <summary>
        /// Keys are the bare identifiers, with no class prefix. So "ALLAXIS" here is the same key
        /// that any other member named ALLAXIS would pass.
        /// </summary>
        public static string ALLAXIS => MessageLookup.Get(nameof(ALLAXIS));
        public static string FFU_DEVICE => MessageLookup.Get(nameof(FFU_DEVICE));
        public static string GRIPPER => MessageLookup.Get(nameof(GRIPPER));
        public static string GRIPPER_HORIZONTAL_MOTOR => MessageLookup.Get(nameof(GRIPPER_HORIZONTAL_MOTOR));
        public static string ILLUMINANT => MessageLookup.Get(nameof(ILLUMINANT));
        public static string MAGNETH_GRIPPER => MessageLookup.Get(nameof(MAGNETH_GRIPPER));
        public static string WAFER_GRIPPER => MessageLookup.Get(nameof(WAFER_GRIPPER));
        /// <summary>
        /// XAXIS and X_AXIS are two distinct keys, "XAXIS" and "X_AXIS", because the underscore is
        /// part of the identifier. The same holds for YAXIS and Y_AXIS; Z has only the underscored
        /// form.
        /// </summary>
        public static string XAXIS => MessageLookup.Get(nameof(XAXIS));
        public static string XC_R3C_NAME => MessageLookup.Get(nameof(XC_R3C_NAME));
        public static string X_AXIS => MessageLookup.Get(nameof(X_AXIS));
        public static string YAXIS => MessageLookup.Get(nameof(YAXIS));
        public static string Y_AXIS => MessageLookup.Get(nameof(Y_AXIS));
        public static string Z_AXIS => MessageLookup.Get(nameof(Z_AXIS));
    }
}
