// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class MachineCoreResources
    {
        /// <summary>
        /// Each property sends its own name as the key, for example AxesMoveError sends
        /// "AxesMoveError". AxesMoveError and AxisMoveError differ by one letter and are two
        /// distinct lookups.
        /// </summary>
        public static string AxesMoveError => MessageLookup.Get(nameof(AxesMoveError));
        public static string AxesPreMoveError => MessageLookup.Get(nameof(AxesPreMoveError));
        public static string AxisMoveError => MessageLookup.Get(nameof(AxisMoveError));
        public static string ChkObjFail => MessageLookup.Get(nameof(ChkObjFail));
        /// <summary>
        /// The key is the identifier as spelled, "DeviceEMGStoped".
        /// </summary>
        public static string DeviceEMGStoped => MessageLookup.Get(nameof(DeviceEMGStoped));
        public static string DeviceNotHome => MessageLookup.Get(nameof(DeviceNotHome));
        public static string DevicesNotInitialize => MessageLookup.Get(nameof(DevicesNotInitialize));
        public static string GripperMoveError => MessageLookup.Get(nameof(GripperMoveError));
        public static string GripperPosError => MessageLookup.Get(nameof(GripperPosError));
        /// <summary>
        /// GripperMoveError, GripperPreMoveError, GripperPosError, GripperRangeError and
        /// GripperSafeMoveError are five independent keys, one for each gripper failure path
        /// callers report.
        /// </summary>
        public static string GripperPreMoveError => MessageLookup.Get(nameof(GripperPreMoveError));
        public static string GripperRangeError => MessageLookup.Get(nameof(GripperRangeError));
        public static string GripperSafeMoveError => MessageLookup.Get(nameof(GripperSafeMoveError));
        public static string InterruptMove => MessageLookup.Get(nameof(InterruptMove));
        public static string NoThisDevice => MessageLookup.Get(nameof(NoThisDevice));
        public static string PipMoveErr => MessageLookup.Get(nameof(PipMoveErr));
        public static string SafeHeightMoveError => MessageLookup.Get(nameof(SafeHeightMoveError));
    }
}
