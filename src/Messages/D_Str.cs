// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class D_Str
    {
        public static string zhcn_LoadTipsMParam_B_A => MessageLookup.Get(nameof(zhcn_LoadTipsMParam_B_A));
    }
}
