// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    /// <summary>
    /// Messages the machine classes read through <c>Language</c>, which in those classes is MachineBase's
    /// string property naming the current language. The lookups hang on that string; each returns its key.
    /// </summary>
    internal static partial class LanguageMessages
    {
        /// <summary>
        /// C# extension block: every member inside can be called on any string value, so machine
        /// code writes Language.AlarmTip_7031 or Language.MoveXYFail() with its language string as
        /// the receiver. Keys here are string literals, not nameof, so renaming a member does not
        /// change the key it sends.
        /// </summary>
        extension(string language)
        {
            // Each AlarmTip key carries its number in the literal, for example "AlarmTip_7031". A
            // number without a member here cannot be reached through a property and has to go
            // through FindKeyPath or T instead.
            public string AlarmTip_7031 => MessageLookup.Get("AlarmTip_7031");
            public string AlarmTip_7032 => MessageLookup.Get("AlarmTip_7032");
            public string AlarmTip_7033 => MessageLookup.Get("AlarmTip_7033");
            public string AlarmTip_7035 => MessageLookup.Get("AlarmTip_7035");
            public string AlarmTip_7048 => MessageLookup.Get("AlarmTip_7048");
            public string AlarmTip_7049 => MessageLookup.Get("AlarmTip_7049");
            public string AlarmTip_7051 => MessageLookup.Get("AlarmTip_7051");
            public string AlarmTip_7052 => MessageLookup.Get("AlarmTip_7052");
            public string AlarmTip_7053 => MessageLookup.Get("AlarmTip_7053");
            public string AlarmTip_7054 => MessageLookup.Get("AlarmTip_7054");
            public string AlarmTip_7056 => MessageLookup.Get("AlarmTip_7056");
            public string AlarmTip_7057 => MessageLookup.Get("AlarmTip_7057");
            public string AlarmTip_7058 => MessageLookup.Get("AlarmTip_7058");
            public string AlarmTip_7101 => MessageLookup.Get("AlarmTip_7101");
            public string Info_Place => MessageLookup.Get("Info_Place");
            public string Log_1006 => MessageLookup.Get("Log_1006");
            // From here on the members are methods, not properties, so callers must write the
            // parentheses, for example Language.ArmNumber().
            public string ArmNumber() => MessageLookup.Get("ArmNumber");
            public string DistanceGetFail() => MessageLookup.Get("DistanceGetFail");
            // FindKeyPath takes the key from the caller and forwards args through the params array
            // to MessageLookup.Get; when no extra arguments are given, C# passes an empty array.
            public string FindKeyPath(string key, params object[] args) => MessageLookup.Get(key, args);
            public string FixJawMoveZfail() => MessageLookup.Get("FixJawMoveZfail");
            // The int key is turned into text with ToString before the lookup, so GetString(7031)
            // asks for "7031"; args are forwarded unchanged.
            public string GetString(int key, params object[] args) => MessageLookup.Get(key.ToString(), args);
            public string GetXYZSystemFail() => MessageLookup.Get("GetXYZSystemFail");
            public string IsNotHome() => MessageLookup.Get("IsNotHome");
            public string IsNotInitialize() => MessageLookup.Get("IsNotInitialize");
            public string MachineEMGStopBlocked() => MessageLookup.Get("MachineEMGStopBlocked");
            public string MoveOffsetXFail() => MessageLookup.Get("MoveOffsetXFail");
            public string MoveTipYFail() => MessageLookup.Get("MoveTipYFail");
            // MoveTipZFail and MoveTipZfail send keys that differ only in the case of one letter.
            // Whether both reach the same message depends on how MessageLookup.Get compares keys,
            // so each caller should keep to the member it uses.
            public string MoveTipZFail() => MessageLookup.Get("MoveTipZFail");
            public string MoveTipZfail() => MessageLookup.Get("MoveTipZfail");
            public string MoveTipsZfail() => MessageLookup.Get("MoveTipsZfail");
            public string MoveXYFail() => MessageLookup.Get("MoveXYFail");
            public string MoveZfail() => MessageLookup.Get("MoveZfail");
            public string NotHaveTip() => MessageLookup.Get("NotHaveTip");
            public string OpenFixJawfail() => MessageLookup.Get("OpenFixJawfail");
            public string ParamError() => MessageLookup.Get("ParamError");
            // Resource and T pass the caller's key straight through, with no format arguments.
            public string Resource(string key) => MessageLookup.Get(key);
            public string T(string key) => MessageLookup.Get(key);
            public string UseDisMeasureFail() => MessageLookup.Get("UseDisMeasureFail");
            // These three properties return shared table instances, which gives a two-step path to
            // a message, for example Language.Resources.Global_Id or
            // Language.CommonInfo_Manager.Mix.
            public CommonInfo_ManagerTable CommonInfo_Manager => CommonInfo_ManagerTable.Shared;
            public ResourcesTable Resources => ResourcesTable.Shared;
            public ValueTable Value => ValueTable.Shared;
        }
        internal sealed partial class CommonInfo_ManagerTable
        {
            /// <summary>
            /// Created once when the type is initialised. The private constructor below keeps this
            /// the only instance, and it is the one the CommonInfo_Manager extension property
            /// returns.
            /// </summary>
            internal static readonly CommonInfo_ManagerTable Shared = new CommonInfo_ManagerTable();
            private CommonInfo_ManagerTable() { }
            public string Mix => MessageLookup.Get(nameof(Mix));
            public string MixManager_MixLiquidVolumeLowerThanInterval => MessageLookup.Get(nameof(MixManager_MixLiquidVolumeLowerThanInterval));
        }
        internal sealed partial class ResourcesTable
        {
            internal static readonly ResourcesTable Shared = new ResourcesTable();
            private ResourcesTable() { }
            public string Global_DeviceControlFailed => MessageLookup.Get(nameof(Global_DeviceControlFailed));
            public string Global_Id => MessageLookup.Get(nameof(Global_Id));
            public string Global_InstrumentComponentNotInitialized => MessageLookup.Get(nameof(Global_InstrumentComponentNotInitialized));
            public string Global_Ports => MessageLookup.Get(nameof(Global_Ports));
            public string Global_SetStatusFailed => MessageLookup.Get(nameof(Global_SetStatusFailed));
            /// <summary>
            /// nameof keeps the name as it is written, so the key starts with "Gobal_" and not
            /// "Global_" like its neighbours.
            /// </summary>
            public string Gobal_CommandFailedPleaseHangUpAndResetInstrument => MessageLookup.Get(nameof(Gobal_CommandFailedPleaseHangUpAndResetInstrument));
        }
        internal sealed partial class ValueTable
        {
            internal static readonly ValueTable Shared = new ValueTable();
            private ValueTable() { }
            public string 动作指令错误 => MessageLookup.Get(nameof(动作指令错误));
            public string 控制紫外灯 => MessageLookup.Get(nameof(控制紫外灯));
            public string 组件未实例化 => MessageLookup.Get(nameof(组件未实例化));
            public string 賦能指令異常 => MessageLookup.Get(nameof(賦能指令異常));
            /// <summary>
            /// A third level of nesting: Language.Value.初始化.组件报错 reaches the key "组件报错" through
            /// this table's single shared instance.
            /// </summary>
            public 初始化Table 初始化 => 初始化Table.Shared;
            public sealed partial class 初始化Table
            {
                /// <summary>
                /// Same pattern as the outer tables: one instance made at type initialisation, and
                /// a private constructor so no other instance exists.
                /// </summary>
                internal static readonly 初始化Table Shared = new 初始化Table();
                private 初始化Table() { }
                public string 组件报错 => MessageLookup.Get(nameof(组件报错));
            }
        }
    }
}
