// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class CamStackLanguage
    {
        public static partial class CamStackLanguageType
        {
            public static string types1 => MessageLookup.Get(nameof(types1));
            public static string types2 => MessageLookup.Get(nameof(types2));
            public static string types3 => MessageLookup.Get(nameof(types3));
            public static string types4 => MessageLookup.Get(nameof(types4));
        }
    }
}
