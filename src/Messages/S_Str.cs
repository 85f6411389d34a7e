// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class S_Str
    {
        public static string End_Method_LoadTip_B_A => MessageLookup.Get(nameof(End_Method_LoadTip_B_A));
        public static string Grippers_Move_Z_Error => MessageLookup.Get(nameof(Grippers_Move_Z_Error));
        public static string LoadTips_Trace_A => MessageLookup.Get(nameof(LoadTips_Trace_A));
        public static string Move_Out_Fail => MessageLookup.Get(nameof(Move_Out_Fail));
        public static string Out_Over_Time => MessageLookup.Get(nameof(Out_Over_Time));
        public static string Start_LoadTips_EX => MessageLookup.Get(nameof(Start_LoadTips_EX));
        public static string Tip_Waste_On_Deck => MessageLookup.Get(nameof(Tip_Waste_On_Deck));
    }
}
