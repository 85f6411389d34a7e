// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal sealed partial class LangResource
    {
        /// <summary>
        /// This instance is created once when the type is initialized. The private constructor
        /// keeps any other instance from being made, so Instance always returns this one object.
        /// </summary>
        private static readonly LangResource Shared = new LangResource();
        private LangResource() { }
        public static LangResource Instance => Shared;
        /// <summary>
        /// These are instance properties on the shared object, each looking up its own name, so
        /// Instance.BadParameter asks for "BadParameter". BadParameter and BadParameterCount are
        /// separate keys.
        /// </summary>
        public string AxisSetIsNull => MessageLookup.Get(nameof(AxisSetIsNull));
        public string BadParameter => MessageLookup.Get(nameof(BadParameter));
        public string BadParameterCount => MessageLookup.Get(nameof(BadParameterCount));
        public string DeviceActionFail => MessageLookup.Get(nameof(DeviceActionFail));
        public string IsEMGStop => MessageLookup.Get(nameof(IsEMGStop));
        public string NoReady => MessageLookup.Get(nameof(NoReady));
        public string XMoveLeft => MessageLookup.Get(nameof(XMoveLeft));
        public string YMoveForward => MessageLookup.Get(nameof(YMoveForward));
        /// <summary>
        /// LoadMessage is the only static member besides Instance. The key is whatever
        /// MessageCode's ToString returns, and args go to the Get overload that takes arguments. A
        /// call with no extra arguments passes an empty array.
        /// </summary>
        public static string LoadMessage(MessageCode key, params object[] args) => MessageLookup.Get(key.ToString(), args);
        /// <summary>
        /// Some entries are methods and some are properties. A caller must write ADPSMoveRelative()
        /// with parentheses but ADPUnloadTip without, and turning one form into the other breaks
        /// every call site written the old way.
        /// </summary>
        public string ADPSMoveRelative() => MessageLookup.Get(nameof(ADPSMoveRelative));
        public string ADPUnloadTip => MessageLookup.Get(nameof(ADPUnloadTip));
        public string ADPYMoveRelative() => MessageLookup.Get(nameof(ADPYMoveRelative));
        public string ADPZMoveRelative => MessageLookup.Get(nameof(ADPZMoveRelative));
        public string AbnormalArmRegisteredAxis() => MessageLookup.Get(nameof(AbnormalArmRegisteredAxis));
        public string ChannelNumberParameterError() => MessageLookup.Get(nameof(ChannelNumberParameterError));
        public string DeviceNotInitialize() => MessageLookup.Get(nameof(DeviceNotInitialize));
        public string DropTipFail() => MessageLookup.Get(nameof(DropTipFail));
        public string EMGStopAlarmInfo() => MessageLookup.Get(nameof(EMGStopAlarmInfo));
        public string End() => MessageLookup.Get(nameof(End));
        public string MoveTipFail() => MessageLookup.Get(nameof(MoveTipFail));
        public string OutMAxPosAlarmInfo() => MessageLookup.Get(nameof(OutMAxPosAlarmInfo));
        /// <summary>
        /// ParameterError() passes "ParameterError", the same key as Lang.ParameterError and
        /// LangRes.ParameterError.
        /// </summary>
        public string ParameterError() => MessageLookup.Get(nameof(ParameterError));
    }

    /// <summary>
    /// The same messages of <see cref="LangResource"/> read in call form (<c>LangResource.Instance.ADPUnloadTip()</c>),
    /// as some callers write them; each returns the property's key.
    /// </summary>
    internal static partial class LangResourceCallForm
    {
        /// <summary>
        /// Each helper reads the instance property of the same name and returns it unchanged, so
        /// its result comes from the same key lookup as the property.
        /// </summary>
        internal static string ADPUnloadTip(this LangResource table) => table.ADPUnloadTip;
        internal static string ADPZMoveRelative(this LangResource table) => table.ADPZMoveRelative;
    }
}
