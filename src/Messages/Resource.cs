// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class Resource
    {
        /// <summary>
        /// Each static getter calls MessageLookup.Get with no arguments, so a read returns the
        /// member name unchanged, e.g. Resource.Axes gives "Axes".
        /// </summary>
        public static string Axes => MessageLookup.Get(nameof(Axes));
        public static string Connect => MessageLookup.Get(nameof(Connect));
        public static string EMGStopInfo => MessageLookup.Get(nameof(EMGStopInfo));
        public static string FFU => MessageLookup.Get(nameof(FFU));
        public static string FFUSpeed => MessageLookup.Get(nameof(FFUSpeed));
        public static string Fail => MessageLookup.Get(nameof(Fail));
        public static string Floodlight => MessageLookup.Get(nameof(Floodlight));
        public static string GripperException => MessageLookup.Get(nameof(GripperException));
        public static string Home => MessageLookup.Get(nameof(Home));
        public static string HomeFailed => MessageLookup.Get(nameof(HomeFailed));
        public static string HomeZ => MessageLookup.Get(nameof(HomeZ));
        public static string InstrumentalException => MessageLookup.Get(nameof(InstrumentalException));
        /// <summary>
        /// The key keeps the identifier's spelling and case, so this getter returns
        /// "IsEMGStopNotCanRunCammand" exactly.
        /// </summary>
        public static string IsEMGStopNotCanRunCammand => MessageLookup.Get(nameof(IsEMGStopNotCanRunCammand));
        public static string IsNotInitialized => MessageLookup.Get(nameof(IsNotInitialized));
        public static string Move => MessageLookup.Get(nameof(Move));
        public static string NoDropTipMon => MessageLookup.Get(nameof(NoDropTipMon));
        public static string NoExistAxis => MessageLookup.Get(nameof(NoExistAxis));
        public static string NoInitInstrument => MessageLookup.Get(nameof(NoInitInstrument));
        public static string NotSupport => MessageLookup.Get(nameof(NotSupport));
        public static string ParameterError => MessageLookup.Get(nameof(ParameterError));
        public static string ParametersIllegal => MessageLookup.Get(nameof(ParametersIllegal));
        public static string Result => MessageLookup.Get(nameof(Result));
        public static string Start => MessageLookup.Get(nameof(Start));
        public static string UnknownDropTipFailAlarm => MessageLookup.Get(nameof(UnknownDropTipFailAlarm));
        public sealed partial class PromptMessage
        {
            /// <summary>
            /// The single instance is created when the type is first initialized, and it is
            /// readonly, so every caller shares this one object.
            /// </summary>
            private static readonly PromptMessage Shared = new PromptMessage();
            /// <summary>
            /// With the constructor private, code outside PromptMessage cannot create a second
            /// instance; Instance() is the only way to get one.
            /// </summary>
            private PromptMessage() { }
            /// <summary>
            /// This returns the same shared object on every call.
            /// </summary>
            public static PromptMessage Instance() => Shared;
            /// <summary>
            /// The instance holds no state, so the result depends on the key alone:
            /// GetString("Start") returns "Start".
            /// </summary>
            public string GetString(string key) => MessageLookup.Get(key);
        }
    }
}
