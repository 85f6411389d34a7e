// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class Msgs
    {
        public static partial class x9_msg
        {
            /// <summary>
            /// Each of these static getters calls MessageLookup.Get with no arguments, which
            /// returns the name unchanged, so x9_msg.Device_Not_Home gives "Device_Not_Home".
            /// </summary>
            public static string Device_Not_Home => MessageLookup.Get(nameof(Device_Not_Home));
            public static string Device_Not_Init => MessageLookup.Get(nameof(Device_Not_Init));
            public static string Error_Device_EMGStop => MessageLookup.Get(nameof(Error_Device_EMGStop));
            public static string Error_Tip_Arm_Index_OutOfRange => MessageLookup.Get(nameof(Error_Tip_Arm_Index_OutOfRange));
            public static string Execute_Task_Fail => MessageLookup.Get(nameof(Execute_Task_Fail));
            public static string Exp_Index => MessageLookup.Get(nameof(Exp_Index));
            public static string Misfit => MessageLookup.Get(nameof(Misfit));
            public static string Move_Fail => MessageLookup.Get(nameof(Move_Fail));
            public static string Pdn_No_Found_Module => MessageLookup.Get(nameof(Pdn_No_Found_Module));
            /// <summary>
            /// These getters take no arguments, so nothing is appended after the key; any index or
            /// count a caller wants in the message must be added by the caller.
            /// </summary>
            public static string Task_Num => MessageLookup.Get(nameof(Task_Num));
            public static string Value_Beyond => MessageLookup.Get(nameof(Value_Beyond));
            public static string Value_Insufficient => MessageLookup.Get(nameof(Value_Insufficient));
        }
    }
}
