// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class SD_Str
    {
        /// <summary>
        /// Each getter returns its own name through MessageLookup.Get with no arguments, so
        /// SD_Str.Clips_Move_Z_Error gives "Clips_Move_Z_Error".
        /// </summary>
        public static string Clips_Move_Z_Error => MessageLookup.Get(nameof(Clips_Move_Z_Error));
        public static string Grip_Open => MessageLookup.Get(nameof(Grip_Open));
        public static string Gripper_Move_Z_Error => MessageLookup.Get(nameof(Gripper_Move_Z_Error));
        public static string LoadTipSafeHeightError => MessageLookup.Get(nameof(LoadTipSafeHeightError));
        public static string Machine_EMG_Stop => MessageLookup.Get(nameof(Machine_EMG_Stop));
        public static string Machine_Not_Home => MessageLookup.Get(nameof(Machine_Not_Home));
        public static string Machine_Not_Initialize => MessageLookup.Get(nameof(Machine_Not_Initialize));
        public static string Move_Tip_X_Error => MessageLookup.Get(nameof(Move_Tip_X_Error));
        public static string Move_Tip_Z_Error => MessageLookup.Get(nameof(Move_Tip_Z_Error));
        public static string Move_XY_Error => MessageLookup.Get(nameof(Move_XY_Error));
        public static string Param_Error => MessageLookup.Get(nameof(Param_Error));
        /// <summary>
        /// The returned text is only the key; a caller that wants to report which tips are affected
        /// has to add that detail itself.
        /// </summary>
        public static string PreLoadTips_None => MessageLookup.Get(nameof(PreLoadTips_None));
        public static string ShakeTipHeightNotCorret => MessageLookup.Get(nameof(ShakeTipHeightNotCorret));
        /// <summary>
        /// The text is the key and carries no bound, so a caller reporting the limit must add the
        /// number after it itself.
        /// </summary>
        public static string TargetZs_MustSmallerThan => MessageLookup.Get(nameof(TargetZs_MustSmallerThan));
    }
}
