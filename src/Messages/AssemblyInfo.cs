// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class AssemblyInfo
    {
        public static string GetEnginMsg_arm_no_exist() => MessageLookup.Get(nameof(GetEnginMsg_arm_no_exist));
        public static string GetEnginMsg_emg_stop() => MessageLookup.Get(nameof(GetEnginMsg_emg_stop));
        public static string GetEnginMsg_exceed_tip_max() => MessageLookup.Get(nameof(GetEnginMsg_exceed_tip_max));
        public static string GetEnginMsg_exceed_tip_volume() => MessageLookup.Get(nameof(GetEnginMsg_exceed_tip_volume));
        public static string GetEnginMsg_invalid_arg_V2() => MessageLookup.Get(nameof(GetEnginMsg_invalid_arg_V2));
        public static string GetEnginMsg_invalid_volume() => MessageLookup.Get(nameof(GetEnginMsg_invalid_volume));
        public static string GetEnginMsg_not_home() => MessageLookup.Get(nameof(GetEnginMsg_not_home));
        public static string GetEnginMsg_over_tip_max_volume() => MessageLookup.Get(nameof(GetEnginMsg_over_tip_max_volume));
        public static string GetEnginMsg_service_fail() => MessageLookup.Get(nameof(GetEnginMsg_service_fail));
        public static string GetSystemMsg_XY_move_fail() => MessageLookup.Get(nameof(GetSystemMsg_XY_move_fail));
        public static string GetSystemMsg_X_home_fail() => MessageLookup.Get(nameof(GetSystemMsg_X_home_fail));
        public static string GetSystemMsg_X_move_fail() => MessageLookup.Get(nameof(GetSystemMsg_X_move_fail));
        public static string GetSystemMsg_Y_home_fail() => MessageLookup.Get(nameof(GetSystemMsg_Y_home_fail));
        public static string GetSystemMsg_Y_move_fail() => MessageLookup.Get(nameof(GetSystemMsg_Y_move_fail));
        public static string GetSystemMsg_Z_move_low_fail() => MessageLookup.Get(nameof(GetSystemMsg_Z_move_low_fail));
        public static string GetSystemMsg_aspirate_fail() => MessageLookup.Get(nameof(GetSystemMsg_aspirate_fail));
        public static string GetSystemMsg_check_raise_fail() => MessageLookup.Get(nameof(GetSystemMsg_check_raise_fail));
        public static string GetSystemMsg_dispense_fail() => MessageLookup.Get(nameof(GetSystemMsg_dispense_fail));
        public static string GetSystemMsg_gripper_avoid_fail() => MessageLookup.Get(nameof(GetSystemMsg_gripper_avoid_fail));
        public static string GetSystemMsg_gripper_move_fail() => MessageLookup.Get(nameof(GetSystemMsg_gripper_move_fail));
        public static string GetSystemMsg_gripper_release_fail() => MessageLookup.Get(nameof(GetSystemMsg_gripper_release_fail));
        public static string GetSystemMsg_mix_dispense_fail() => MessageLookup.Get(nameof(GetSystemMsg_mix_dispense_fail));
        public static string GetSystemMsg_mix_mode_invalid() => MessageLookup.Get(nameof(GetSystemMsg_mix_mode_invalid));
        public static string GetSystemMsg_mix_move_fail() => MessageLookup.Get(nameof(GetSystemMsg_mix_move_fail));
        public static string GetSystemMsg_raise_fail() => MessageLookup.Get(nameof(GetSystemMsg_raise_fail));
        public static string GetSystemMsg_set_aspirate_speed_fail() => MessageLookup.Get(nameof(GetSystemMsg_set_aspirate_speed_fail));
        public static string GetSystemMsg_set_tip_speed_fail() => MessageLookup.Get(nameof(GetSystemMsg_set_tip_speed_fail));
        public static string GetSystemMsg_tip_span_fail() => MessageLookup.Get(nameof(GetSystemMsg_tip_span_fail));
        public static string GetSystemMsg_true_tip_moun() => MessageLookup.Get(nameof(GetSystemMsg_true_tip_moun));
        public static string GetSystemMsg_z_home_fail() => MessageLookup.Get(nameof(GetSystemMsg_z_home_fail));
    }
}
