// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class MachResult
    {
        /// <summary>
        /// Upper-case names send upper-case keys, for example "ERROR_EMGSTOP_STATE". NOT_HOME,
        /// NEED_INIT and NOT_INITIALIZED are three separate keys, so related states can still map
        /// to different messages.
        /// </summary>
        public static string ERROR_EMGSTOP_STATE => MessageLookup.Get(nameof(ERROR_EMGSTOP_STATE));
        public static string HOME_MOVE_FAILED => MessageLookup.Get(nameof(HOME_MOVE_FAILED));
        public static string NEED_INIT => MessageLookup.Get(nameof(NEED_INIT));
        public static string NOT_F_GRIPPER_ARMS => MessageLookup.Get(nameof(NOT_F_GRIPPER_ARMS));
        public static string NOT_F_SLOT_STYPE => MessageLookup.Get(nameof(NOT_F_SLOT_STYPE));
        public static string NOT_HOME => MessageLookup.Get(nameof(NOT_HOME));
        public static string NOT_INITIALIZED => MessageLookup.Get(nameof(NOT_INITIALIZED));
        public static string SET_AD_SENSOR_STATUS_ERROR => MessageLookup.Get(nameof(SET_AD_SENSOR_STATUS_ERROR));
        /// <summary>
        /// SET_AXES_POS_FAIL sends its name as written; each read calls MessageLookup.Get again.
        /// </summary>
        public static string SET_AXES_POS_FAIL => MessageLookup.Get(nameof(SET_AXES_POS_FAIL));
    }
}
