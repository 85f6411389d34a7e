// Message table the engine reads; every member returns its key (no message text is kept here).
// The callers name this table in lower case, so the type keeps that name.
#pragma warning disable CS8981
namespace DriverLib.Engine
{
    internal static partial class language
    {
        /// <summary>
        /// The key is the identifier exactly as written, Str prefix included. Each read calls the
        /// lookup again.
        /// </summary>
        public static string StrArmMoveAbsZFail => MessageLookup.Get(nameof(StrArmMoveAbsZFail));
        public static string StrArmNotSioRegister => MessageLookup.Get(nameof(StrArmNotSioRegister));
        public static string StrDistanceMeasureInvalid => MessageLookup.Get(nameof(StrDistanceMeasureInvalid));
        public static string StrGripperMoveAbsFail => MessageLookup.Get(nameof(StrGripperMoveAbsFail));
        public static string StrInvalidMeasureCultureKey => MessageLookup.Get(nameof(StrInvalidMeasureCultureKey));
        public static string StrMachineHasEMGStop => MessageLookup.Get(nameof(StrMachineHasEMGStop));
        /// <summary>
        /// StrMachineNotHome and StrMachineNotInitialize are separate keys from
        /// Strings.MachineNotHome and Strings.MachineNotInitialize, because the prefix is part of
        /// the name.
        /// </summary>
        public static string StrMachineNotHome => MessageLookup.Get(nameof(StrMachineNotHome));
        public static string StrMachineNotInitialize => MessageLookup.Get(nameof(StrMachineNotInitialize));
        public static string StrMoveAxisAbsFail => MessageLookup.Get(nameof(StrMoveAxisAbsFail));
        public static string StrParamArmIndexInvalid => MessageLookup.Get(nameof(StrParamArmIndexInvalid));
        public static string StrParamSpeedInvalid => MessageLookup.Get(nameof(StrParamSpeedInvalid));
        public static string StrParamVAInvalid => MessageLookup.Get(nameof(StrParamVAInvalid));
        public static string StrRobotInfo => MessageLookup.Get(nameof(StrRobotInfo));
        /// <summary>
        /// StrTipMovAbslFail and StrTipMoveAbsZFail below are two different keys. Each goes to the
        /// lookup spelled as it stands here.
        /// </summary>
        public static string StrTipMovAbslFail => MessageLookup.Get(nameof(StrTipMovAbslFail));
        public static string StrTipMoveAbsZFail => MessageLookup.Get(nameof(StrTipMoveAbsZFail));
    }
}
