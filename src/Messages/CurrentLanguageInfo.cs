// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class CurrentLanguageInfo
    {
        /// <summary>
        /// Each getter sends its own name as the key, so CommandExecuteFailed asks for
        /// "CommandExecuteFailed" on every read and keeps no copy of the result.
        /// </summary>
        public static string CommandExecuteFailed => MessageLookup.Get(nameof(CommandExecuteFailed));
        public static string CommandParameterError => MessageLookup.Get(nameof(CommandParameterError));
        public static string EMGStop => MessageLookup.Get(nameof(EMGStop));
        public static string GripperHomeFailed => MessageLookup.Get(nameof(GripperHomeFailed));
        public static string GripperMoveError => MessageLookup.Get(nameof(GripperMoveError));
        public static string Home => MessageLookup.Get(nameof(Home));
        public static string Initialize => MessageLookup.Get(nameof(Initialize));
        public static string ParseArgsFailed => MessageLookup.Get(nameof(ParseArgsFailed));
        public static string PortError => MessageLookup.Get(nameof(PortError));
        public static string ReleasePipeFailed => MessageLookup.Get(nameof(ReleasePipeFailed));
        public static string SpeedOutOfRange => MessageLookup.Get(nameof(SpeedOutOfRange));
        /// <summary>
        /// The key follows the identifier's case exactly, so these lowercase members ask for "id",
        /// "mode" and "notConnect". Changing them to match the capitalised members above would
        /// change the keys they request.
        /// </summary>
        public static string id => MessageLookup.Get(nameof(id));
        public static string mode => MessageLookup.Get(nameof(mode));
        public static string notConnect => MessageLookup.Get(nameof(notConnect));
    }
}
