// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal sealed partial class Languages
    {
        /// <summary>
        /// Single instance created when the type is initialised; the private constructor blocks
        /// others. The message members are instance properties, so they are read through
        /// Languages.Instance, for example Languages.Instance.DropTipFail, and cannot be reached
        /// from the type name alone.
        /// </summary>
        private static readonly Languages Shared = new Languages();
        private Languages() { }
        public static Languages Instance => Shared;
        public string DropTipFail => MessageLookup.Get(nameof(DropTipFail));
        public string EMGStop => MessageLookup.Get(nameof(EMGStop));
        public string GripLocMoveError => MessageLookup.Get(nameof(GripLocMoveError));
        public string GripLocMoveErrorReMove => MessageLookup.Get(nameof(GripLocMoveErrorReMove));
        public string HomeArmPara => MessageLookup.Get(nameof(HomeArmPara));
        public string HomeGripError => MessageLookup.Get(nameof(HomeGripError));
        public string HomeZError => MessageLookup.Get(nameof(HomeZError));
        public string MachineConnectFail => MessageLookup.Get(nameof(MachineConnectFail));
        public string MachineNoInitialized => MessageLookup.Get(nameof(MachineNoInitialized));
        public string ZHomeMoveError => MessageLookup.Get(nameof(ZHomeMoveError));
    }
}
