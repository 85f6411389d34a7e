// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class Resource1
    {
        /// <summary>
        /// These getters pass no arguments to MessageLookup.Get, so each read returns its own name,
        /// e.g. AspiratingVol_less_0 gives "AspiratingVol_less_0"; nothing here checks a volume.
        /// </summary>
        public static string AspiratingVol_less_0 => MessageLookup.Get(nameof(AspiratingVol_less_0));
        public static string MixVol_over_tip => MessageLookup.Get(nameof(MixVol_over_tip));
        public static string WellInfo => MessageLookup.Get(nameof(WellInfo));
        /// <summary>
        /// Mixed-case names are returned as declared: airGap_over_max gives "airGap_over_max", and
        /// lookups that differ only in case do not match.
        /// </summary>
        public static string airGap_over_max => MessageLookup.Get(nameof(airGap_over_max));
        public static string arm_info => MessageLookup.Get(nameof(arm_info));
        public static string axes_no_select => MessageLookup.Get(nameof(axes_no_select));
        public static string axis_moveR_fail => MessageLookup.Get(nameof(axis_moveR_fail));
        public static string axis_moveXY_fail => MessageLookup.Get(nameof(axis_moveXY_fail));
        public static string axis_moveZ_fail => MessageLookup.Get(nameof(axis_moveZ_fail));
        public static string device_emgstop => MessageLookup.Get(nameof(device_emgstop));
        public static string device_no_home => MessageLookup.Get(nameof(device_no_home));
        public static string device_no_init => MessageLookup.Get(nameof(device_no_init));
        public static string gripper_moveZ_fail => MessageLookup.Get(nameof(gripper_moveZ_fail));
        public static string gripper_open_fail => MessageLookup.Get(nameof(gripper_open_fail));
        /// <summary>
        /// The digit in the name is part of the key text only; reading this getter returns
        /// "tipVol_less_9" and compares no value.
        /// </summary>
        public static string tipVol_less_9 => MessageLookup.Get(nameof(tipVol_less_9));
        public static string tip_Aspirate_error => MessageLookup.Get(nameof(tip_Aspirate_error));
        public static string tip_Aspirate_fail => MessageLookup.Get(nameof(tip_Aspirate_fail));
        public static string tip_Dispense_fail => MessageLookup.Get(nameof(tip_Dispense_fail));
        /// <summary>
        /// Long keys come back whole, so this getter returns "tip_heightSave_checkErrNames" and the
        /// caller receives no error names in it.
        /// </summary>
        public static string tip_heightSave_checkErrNames => MessageLookup.Get(nameof(tip_heightSave_checkErrNames));
        public static string tip_moveSpan_fail => MessageLookup.Get(nameof(tip_moveSpan_fail));
        public static string tip_moveZ_errParam => MessageLookup.Get(nameof(tip_moveZ_errParam));
        public static string tip_moveZ_errParamFail => MessageLookup.Get(nameof(tip_moveZ_errParamFail));
        public static string tip_moveZ_fail => MessageLookup.Get(nameof(tip_moveZ_fail));
        public static string tip_moveZ_timeOut => MessageLookup.Get(nameof(tip_moveZ_timeOut));
        /// <summary>
        /// Each read calls MessageLookup.Get again with no caching, so the cost is paid on every
        /// access, and the result is still the fixed name "tip_set_velocity_fail".
        /// </summary>
        public static string tip_set_velocity_fail => MessageLookup.Get(nameof(tip_set_velocity_fail));
    }
}
