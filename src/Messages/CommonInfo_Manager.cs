// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class CommonInfo_Manager
    {
        /// <summary>
        /// Each property is an expression-bodied getter, not a stored string. Every read calls
        /// MessageLookup.Get again with the property's name as the key, so AxisMoveFailed always
        /// asks for the key "AxisMoveFailed".
        /// </summary>
        public static string AxisMoveFailed => MessageLookup.Get(nameof(AxisMoveFailed));
        public static string MachineAxisNoExist => MessageLookup.Get(nameof(MachineAxisNoExist));
        public static string MachineInEMGStop => MessageLookup.Get(nameof(MachineInEMGStop));
        public static string MachineModelNotSupport => MessageLookup.Get(nameof(MachineModelNotSupport));
        public static string MachineNoHome => MessageLookup.Get(nameof(MachineNoHome));
        public static string MachineNoInitialize => MessageLookup.Get(nameof(MachineNoInitialize));
        public static string MachineTipRingNoOrNotDown => MessageLookup.Get(nameof(MachineTipRingNoOrNotDown));
        /// <summary>
        /// The prefix before the first underscore is not a separate namespace or level. nameof
        /// gives the whole identifier, so the key is the single string
        /// "MixManager_MixTimeOrLiquidVolumeIncorrect".
        /// </summary>
        public static string MixManager_MixTimeOrLiquidVolumeIncorrect => MessageLookup.Get(nameof(MixManager_MixTimeOrLiquidVolumeIncorrect));
        public static string MixManager_SafeHeightLowerThanAspirateOrDispenseHeight => MessageLookup.Get(nameof(MixManager_SafeHeightLowerThanAspirateOrDispenseHeight));
        /// <summary>
        /// The key is the identifier exactly as spelled, letter for letter. Any rename, even of
        /// spelling or case, makes this property ask for a different key than the one used so far.
        /// </summary>
        public static string Mix_DeadTipAspriateFailed => MessageLookup.Get(nameof(Mix_DeadTipAspriateFailed));
        public static string Mix_MoveToCirclePosFailed => MessageLookup.Get(nameof(Mix_MoveToCirclePosFailed));
        public static string Mix_MoveToEndDspPosFailed => MessageLookup.Get(nameof(Mix_MoveToEndDspPosFailed));
        public static string Mix_MoveToMixPosFailed => MessageLookup.Get(nameof(Mix_MoveToMixPosFailed));
        public static string Mix_MoveToOriginFailed => MessageLookup.Get(nameof(Mix_MoveToOriginFailed));
        public static string Mix_MoveToStartAspPosFailed => MessageLookup.Get(nameof(Mix_MoveToStartAspPosFailed));
        public static string Mix_SetTHFailed => MessageLookup.Get(nameof(Mix_SetTHFailed));
        public static string Mix_StartAspriateFaild => MessageLookup.Get(nameof(Mix_StartAspriateFaild));
        public static string Mix_StartDispenseFailed => MessageLookup.Get(nameof(Mix_StartDispenseFailed));
    }
}
