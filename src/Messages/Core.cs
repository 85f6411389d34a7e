// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class Core
    {
        public static partial class LangCS
        {
            /// <summary>
            /// nameof returns only the simple member name, not the enclosing Core.LangCS path. This
            /// key is therefore just "str_Instrument_Failed", the same key a member of that name
            /// would produce in any other class here.
            /// </summary>
            public static string str_Instrument_Failed => MessageLookup.Get(nameof(str_Instrument_Failed));
            public static string str_Is_Not_Connect => MessageLookup.Get(nameof(str_Is_Not_Connect));
            /// <summary>
            /// The key is the full identifier, including every underscore and the trailing digits,
            /// so this property asks for
            /// "str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_2128". Only the trailing number
            /// tells these long keys apart.
            /// </summary>
            public static string str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_2128 => MessageLookup.Get(nameof(str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_2128));
            public static string str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_2850 => MessageLookup.Get(nameof(str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_2850));
            public static string str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_2986 => MessageLookup.Get(nameof(str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_2986));
            public static string str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_3234 => MessageLookup.Get(nameof(str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_3234));
            public static string str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_3296 => MessageLookup.Get(nameof(str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_3296));
            public static string str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_3889 => MessageLookup.Get(nameof(str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_3889));
            public static string str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_3915 => MessageLookup.Get(nameof(str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_3915));
            public static string str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_4007 => MessageLookup.Get(nameof(str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_4007));
            public static string str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_4428 => MessageLookup.Get(nameof(str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_4428));
            /// <summary>
            /// This key and the one on the next line differ only in their last digit (4581 and
            /// 4588). A one-digit slip, in a rename or in a string handed to iFindString, selects
            /// the other member's key.
            /// </summary>
            public static string str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_4581 => MessageLookup.Get(nameof(str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_4581));
            public static string str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_4588 => MessageLookup.Get(nameof(str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_4588));
            public static string str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_7093 => MessageLookup.Get(nameof(str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_7093));
            public static string str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_7149 => MessageLookup.Get(nameof(str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_7149));
            public static string str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_7342 => MessageLookup.Get(nameof(str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_7342));
            public static string str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_7494 => MessageLookup.Get(nameof(str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_7494));
            public static string str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_7643 => MessageLookup.Get(nameof(str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_7643));
            public static string str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_8138 => MessageLookup.Get(nameof(str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_8138));
            public static string str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_8289 => MessageLookup.Get(nameof(str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_8289));
            public static string str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_8381 => MessageLookup.Get(nameof(str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_8381));
            /// <summary>
            /// The same closeness holds here (8673 and 8681). Members are listed in rising numeric
            /// order of their suffix, but that order has no effect at run time, because each
            /// property is looked up by name alone.
            /// </summary>
            public static string str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_8673 => MessageLookup.Get(nameof(str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_8673));
            public static string str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_8681 => MessageLookup.Get(nameof(str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_8681));
            public static string str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_8926 => MessageLookup.Get(nameof(str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_8926));
            public static string str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_9110 => MessageLookup.Get(nameof(str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_9110));
            public static string str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_9308 => MessageLookup.Get(nameof(str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_9308));
            public static string str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_9325 => MessageLookup.Get(nameof(str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_9325));
            public static string str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_9425 => MessageLookup.Get(nameof(str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_9425));
            public static string str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_9804 => MessageLookup.Get(nameof(str_Melvelia_Engine_MachineOperation_MachinemRNA_cs_9804));
            /// <summary>
            /// Unlike the fixed properties above, iFindString passes the caller's string straight
            /// through as the key, so the key is chosen at run time.
            /// iFindString("str_Is_Not_Connect") makes the same MessageLookup.Get call as the
            /// str_Is_Not_Connect property. A key that has no matching property here is still
            /// passed on unchanged.
            /// </summary>
            public static string iFindString(string key) => MessageLookup.Get(key);
        }
    }
}
