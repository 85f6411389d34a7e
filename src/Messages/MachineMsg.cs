// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class MachineMsg
    {
        /// <summary>
        /// Upper-case snake-case names send identical keys, for example
        /// "CHECK_OBJECT_IN_HAND_FAILED". Renaming one changes the key it looks up.
        /// </summary>
        public static string CHECK_OBJECT_IN_HAND_FAILED => MessageLookup.Get(nameof(CHECK_OBJECT_IN_HAND_FAILED));
        public static string CLOSE_CAP_FAILED => MessageLookup.Get(nameof(CLOSE_CAP_FAILED));
        public static string ERR_TUBE_CAP_ARGS => MessageLookup.Get(nameof(ERR_TUBE_CAP_ARGS));
        public static string IO_SIGNAL_ERROR => MessageLookup.Get(nameof(IO_SIGNAL_ERROR));
        public static string MACHINE_EMERGENCY_STOP => MessageLookup.Get(nameof(MACHINE_EMERGENCY_STOP));
        public static string MACHINE_NOT_INITIALIZED => MessageLookup.Get(nameof(MACHINE_NOT_INITIALIZED));
        public static string MOVE_CAP_FAILED => MessageLookup.Get(nameof(MOVE_CAP_FAILED));
        public static string MOVE_GRIPPER_FAILED => MessageLookup.Get(nameof(MOVE_GRIPPER_FAILED));
        public static string MOVE_TO_CAP_FAILED => MessageLookup.Get(nameof(MOVE_TO_CAP_FAILED));
        public static string MOVE_TO_SAFETY_POSITION_FAILED => MessageLookup.Get(nameof(MOVE_TO_SAFETY_POSITION_FAILED));
        /// <summary>
        /// PARAM_ERROR sends "PARAM_ERROR", which is a different key from the "ParamError" used by
        /// LanguageResources and LanguageMessages.
        /// </summary>
        public static string PARAM_ERROR => MessageLookup.Get(nameof(PARAM_ERROR));
        public static string PLEASE_MACHINE_HOME_BEFORE => MessageLookup.Get(nameof(PLEASE_MACHINE_HOME_BEFORE));
        public static string POS_REST_SCREWERROR => MessageLookup.Get(nameof(POS_REST_SCREWERROR));
        /// <summary>
        /// The long identifier is kept whole, so the key is the entire name, underscores included.
        /// </summary>
        public static string THE_CAP_RACK_POS_IS_CHANGED_REINIT_MACHINE => MessageLookup.Get(nameof(THE_CAP_RACK_POS_IS_CHANGED_REINIT_MACHINE));
        public static string WAIT_SENSOR_SIGNAL_FAILED => MessageLookup.Get(nameof(WAIT_SENSOR_SIGNAL_FAILED));
    }
}
