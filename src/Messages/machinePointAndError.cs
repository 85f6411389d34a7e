// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class machinePointAndError
    {
        public static string 完成_ => MessageLookup.Get(nameof(完成_));
        public static string 系统上位机连接丢失Error => MessageLookup.Get(nameof(系统上位机连接丢失Error));
        public static string 轴归零Error => MessageLookup.Get(nameof(轴归零Error));
        public static partial class 对象
        {
            public static string FFU => MessageLookup.Get(nameof(FFU));
            public static string FFU风扇速度 => MessageLookup.Get(nameof(FFU风扇速度));
            public static string 复位按钮 => MessageLookup.Get(nameof(复位按钮));
            public static string 照明灯 => MessageLookup.Get(nameof(照明灯));
        }
    }
}
