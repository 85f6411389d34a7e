// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class HXErrorCodeID
    {
        public static string 急停报警 => MessageLookup.Get(nameof(急停报警));
        public static string 放枪头位置参数错误 => MessageLookup.Get(nameof(放枪头位置参数错误));
        public static string 机型和方法不匹配 => MessageLookup.Get(nameof(机型和方法不匹配));
        public static string 机械臂ID不正确 => MessageLookup.Get(nameof(机械臂ID不正确));
        public static string 激光传感器打开失败 => MessageLookup.Get(nameof(激光传感器打开失败));
        public static string 激光传感器通讯状态异常 => MessageLookup.Get(nameof(激光传感器通讯状态异常));
        public static string 电机通讯异常 => MessageLookup.Get(nameof(电机通讯异常));
        public static string 设备未初始化报警 => MessageLookup.Get(nameof(设备未初始化报警));
    }
}
