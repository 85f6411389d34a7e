// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class Res
    {
        public static partial class AlarmResource
        {
            /// <summary>
            /// AlarmResource and FunctionResource are nested static classes, so callers reach these
            /// members as Res.AlarmResource.MOTOR_HOME_FAILED and so on; each read returns the
            /// member's own name.
            /// </summary>
            public static string MOTOR_HOME_FAILED => MessageLookup.Get(nameof(MOTOR_HOME_FAILED));
            public static string SAMPLEINPUTINHAND_NAME => MessageLookup.Get(nameof(SAMPLEINPUTINHAND_NAME));
            public static string SERIALPORT_OPERA_EXCEPTION => MessageLookup.Get(nameof(SERIALPORT_OPERA_EXCEPTION));
            public static string SERIALPORT_RUN_ERROR => MessageLookup.Get(nameof(SERIALPORT_RUN_ERROR));
            public static string SETDEVICE_PORT_ERR => MessageLookup.Get(nameof(SETDEVICE_PORT_ERR));
            public static string SET_DEVICE_INVALID_PARAM => MessageLookup.Get(nameof(SET_DEVICE_INVALID_PARAM));
            public static string SET_DEVICE_OP_FAILED => MessageLookup.Get(nameof(SET_DEVICE_OP_FAILED));
            /// <summary>
            /// Keys are not shared between the nested classes: this one returns "SOFTEMGSTOP", a
            /// different string from any emergency-stop key in the other tables.
            /// </summary>
            public static string SOFTEMGSTOP => MessageLookup.Get(nameof(SOFTEMGSTOP));
            public static string XCSERIALPORT_DISABLE => MessageLookup.Get(nameof(XCSERIALPORT_DISABLE));
            public static string XCSERIALPORT_NOTEXIST => MessageLookup.Get(nameof(XCSERIALPORT_NOTEXIST));
        }
        public static partial class FunctionResource
        {
            /// <summary>
            /// FunctionResource.NOTINITIALIZE returns "NOTINITIALIZE", a different string from
            /// AlarmResource keys and from the other not-initialized keys in this namespace.
            /// </summary>
            public static string IDS_STATUS_INVALID => MessageLookup.Get(nameof(IDS_STATUS_INVALID));
            public static string NOTINITIALIZE => MessageLookup.Get(nameof(NOTINITIALIZE));
        }
    }
}
