// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class ResourceHelper
    {
        public static string LogTipsFilenameCallFunction => MessageLookup.Get(nameof(LogTipsFilenameCallFunction));
        public static string LogTipsFilenameCallFunctionIn => MessageLookup.Get(nameof(LogTipsFilenameCallFunctionIn));
        public static string LogTipsFilenameCallFunctionOut => MessageLookup.Get(nameof(LogTipsFilenameCallFunctionOut));
        public static string StrCheckArmError => MessageLookup.Get(nameof(StrCheckArmError));
    }
}
