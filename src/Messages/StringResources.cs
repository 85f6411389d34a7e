// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class StringResources
    {
        /// <summary>
        /// Each property passes nameof of itself, so the lookup key is the property's own
        /// identifier exactly as written. Renaming a property changes the key it asks for, and
        /// callers that still use the old name stop compiling. Because the getter is
        /// expression-bodied, every read calls MessageLookup.Get again and nothing is cached here.
        /// </summary>
        public static string ArmID_Tip => MessageLookup.Get(nameof(ArmID_Tip));
        public static string Dilution_Dispense_Error => MessageLookup.Get(nameof(Dilution_Dispense_Error));
        public static string Drug_Tips_GripPlate_Risk => MessageLookup.Get(nameof(Drug_Tips_GripPlate_Risk));
        public static string Drug_Tips_Z_Axis_Max_Position_Error => MessageLookup.Get(nameof(Drug_Tips_Z_Axis_Max_Position_Error));
        public static string Drug_TraInstruments_Miss_Tip => MessageLookup.Get(nameof(Drug_TraInstruments_Miss_Tip));
        public static string EmergencyStop_Tip => MessageLookup.Get(nameof(EmergencyStop_Tip));
        public static string Error_Dilution_Tip => MessageLookup.Get(nameof(Error_Dilution_Tip));
        /// <summary>
        /// The digit is part of the key, so the lookup receives LessThan9Stop as a whole.
        /// </summary>
        public static string LessThan9Stop => MessageLookup.Get(nameof(LessThan9Stop));
        public static string Mix_Action_Begin => MessageLookup.Get(nameof(Mix_Action_Begin));
        public static string Mix_Volume_Tip => MessageLookup.Get(nameof(Mix_Volume_Tip));
        public static string Mix_ZmaxMip_Tip => MessageLookup.Get(nameof(Mix_ZmaxMip_Tip));
        public static string Move_Default_Status_Error => MessageLookup.Get(nameof(Move_Default_Status_Error));
        public static string Move_XY_Error => MessageLookup.Get(nameof(Move_XY_Error));
        public static string Others_Errors => MessageLookup.Get(nameof(Others_Errors));
        public static string Param_Error => MessageLookup.Get(nameof(Param_Error));
        /// <summary>
        /// Result_Error1, Result_Error2 and Result_Error3 are three separate keys that differ only
        /// in their last digit.
        /// </summary>
        public static string Result_Error1 => MessageLookup.Get(nameof(Result_Error1));
        public static string Result_Error2 => MessageLookup.Get(nameof(Result_Error2));
        public static string Result_Error3 => MessageLookup.Get(nameof(Result_Error3));
        public static string Set_SuckUp_Speed_Error => MessageLookup.Get(nameof(Set_SuckUp_Speed_Error));
        /// <summary>
        /// The key here is System_Not_Home. It differs from Strings.MachineNotHome and
        /// language.StrMachineNotHome, so the three are separate lookups even where they read
        /// alike.
        /// </summary>
        public static string System_Not_Home => MessageLookup.Get(nameof(System_Not_Home));
        public static string System_Not_Init => MessageLookup.Get(nameof(System_Not_Init));
        public static string Tip_Above_Miss => MessageLookup.Get(nameof(Tip_Above_Miss));
        public static string Tip_Capacity_Miss => MessageLookup.Get(nameof(Tip_Capacity_Miss));
        public static string Tip_Extract_Error => MessageLookup.Get(nameof(Tip_Extract_Error));
        public static string Tip_Miss => MessageLookup.Get(nameof(Tip_Miss));
        /// <summary>
        /// This makes the same MessageLookup.Get call as Tips.Get("Tips_Aspirate"), so both routes
        /// reach one entry.
        /// </summary>
        public static string Tips_Aspirate => MessageLookup.Get(nameof(Tips_Aspirate));
    }
}
