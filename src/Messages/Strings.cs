// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal sealed partial class Strings
    {
        /// <summary>
        /// Shared is built once by the static initializer. With the private constructor below, it
        /// is the only Strings object there is, and Current hands it out.
        /// </summary>
        private static readonly Strings Shared = new Strings();
        private Strings() { }
        /// <summary>
        /// Current always returns the same object, so callers can hold on to it or fetch it each
        /// time.
        /// </summary>
        public static Strings Current => Shared;
        /// <summary>
        /// These static members are reached as Strings.Name. The Strings_ members further down are
        /// instance properties and must be reached through Strings.Current.
        /// </summary>
        public static string ArmsNumError => MessageLookup.Get(nameof(ArmsNumError));
        public static string CurrentArm => MessageLookup.Get(nameof(CurrentArm));
        /// <summary>
        /// The key is MachineNotHome. It is a different key from StrMachineNotHome in language and
        /// System_Not_Home in StringResources.
        /// </summary>
        public static string MachineNotHome => MessageLookup.Get(nameof(MachineNotHome));
        public static string MachineNotInitialize => MessageLookup.Get(nameof(MachineNotInitialize));
        public static string MachineNotResetEMG => MessageLookup.Get(nameof(MachineNotResetEMG));
        public static string NoDistanceComponentName => MessageLookup.Get(nameof(NoDistanceComponentName));
        public static string ParamError => MessageLookup.Get(nameof(ParamError));
        /// <summary>
        /// The Strings_ prefix is part of each key here, because nameof passes the whole
        /// identifier, for example Strings_Info_ContinueSuccess.
        /// </summary>
        public string Strings_Info_ContinueSuccess => MessageLookup.Get(nameof(Strings_Info_ContinueSuccess));
        public string Strings_Message_AxisMovesError => MessageLookup.Get(nameof(Strings_Message_AxisMovesError));
        public string Strings_Message_GripperCheckObjectFailed => MessageLookup.Get(nameof(Strings_Message_GripperCheckObjectFailed));
        public string Strings_Message_GripperMovePosError => MessageLookup.Get(nameof(Strings_Message_GripperMovePosError));
        public string Strings_Message_GripperPlaceOverRange => MessageLookup.Get(nameof(Strings_Message_GripperPlaceOverRange));
        public string Strings_Message_ServiceEmergencyStop => MessageLookup.Get(nameof(Strings_Message_ServiceEmergencyStop));
        public string Strings_Message_ServiceNotHome => MessageLookup.Get(nameof(Strings_Message_ServiceNotHome));
        public string Strings_Message_ServiceNotInitialize => MessageLookup.Get(nameof(Strings_Message_ServiceNotInitialize));
        public string Strings_Message_ServicePrepareParamIllegal => MessageLookup.Get(nameof(Strings_Message_ServicePrepareParamIllegal));
        public string Strings_Message_TipMoveFailed => MessageLookup.Get(nameof(Strings_Message_TipMoveFailed));
    }
}
