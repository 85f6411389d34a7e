// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class ErrorInfo
    {
        /// <summary>
        /// Each property passes nameof of itself to MessageLookup.Get. The key is therefore the
        /// member's own identifier, fixed at compile time, here "AXIS_NOT_FOUND". Renaming a member
        /// changes the key it looks up even though no string literal is edited.
        /// </summary>
        public static string AXIS_NOT_FOUND => MessageLookup.Get(nameof(AXIS_NOT_FOUND));
        public static string CHANNEL_HAS_TIP => MessageLookup.Get(nameof(CHANNEL_HAS_TIP));
        public static string LOAD_TIP_FAIL => MessageLookup.Get(nameof(LOAD_TIP_FAIL));
        public static string MACHINE_EMGSTOP => MessageLookup.Get(nameof(MACHINE_EMGSTOP));
        /// <summary>
        /// The key is the identifier exactly as spelled, "MACHINE_NOT_INITILIZAED". Changing any of
        /// its letters makes the property ask for a different key.
        /// </summary>
        public static string MACHINE_NOT_INITILIZAED => MessageLookup.Get(nameof(MACHINE_NOT_INITILIZAED));
        public static string MODEL_IS_ERROR => MessageLookup.Get(nameof(MODEL_IS_ERROR));
        public static string MOVE_MOTION_ERROR => MessageLookup.Get(nameof(MOVE_MOTION_ERROR));
        public static string NOT_HOME => MessageLookup.Get(nameof(NOT_HOME));
        public static string PARAMETER_IS_ERROR => MessageLookup.Get(nameof(PARAMETER_IS_ERROR));
        public static string RECEVICE_A_COMMAND_THS_COMMAND_IS => MessageLookup.Get(nameof(RECEVICE_A_COMMAND_THS_COMMAND_IS));
        public static string THE_ARMID_IS => MessageLookup.Get(nameof(THE_ARMID_IS));
        /// <summary>
        /// The whole long identifier is one key; its words carry no structure for the lookup.
        /// </summary>
        public static string THE_FINAL_RESULT_OF_THE_TIP_EXECUTING_INSTRUCTION_IS => MessageLookup.Get(nameof(THE_FINAL_RESULT_OF_THE_TIP_EXECUTING_INSTRUCTION_IS));
    }
}
