// Message table the engine reads; every member returns its key (no message text is kept here).
namespace DriverLib.Engine
{
    internal static partial class EngineLanguage
    {
        /// <summary>
        /// C# allows these characters in identifiers, and nameof returns them unchanged. The key is
        /// therefore the identifier exactly as written, including the leading underscore.
        /// </summary>
        public static string _R轴复位失败 => MessageLookup.Get(nameof(_R轴复位失败));
        public static string _分料机构取料数据异常_ => MessageLookup.Get(nameof(_分料机构取料数据异常_));
        public static string _急停状态异常 => MessageLookup.Get(nameof(_急停状态异常));
        /// <summary>
        /// Every underscore is part of the key, at the start, inside and at the end. Each segment
        /// stays in the one string passed to MessageLookup.Get.
        /// </summary>
        public static string _执行到夹爪开合轴到取放枪指定位置失败_轴名_坐标_速度 => MessageLookup.Get(nameof(_执行到夹爪开合轴到取放枪指定位置失败_轴名_坐标_速度));
        public static string _执行到枪头接取前夹爪张开指定位置失败 => MessageLookup.Get(nameof(_执行到枪头接取前夹爪张开指定位置失败));
        public static string _执行到枪架X_Y轴到枪架对准时指定坐标失败_取枪操作失败 => MessageLookup.Get(nameof(_执行到枪架X_Y轴到枪架对准时指定坐标失败_取枪操作失败));
        public static string _接枪头时检查枪架有枪穴的状态异常 => MessageLookup.Get(nameof(_接枪头时检查枪架有枪穴的状态异常));
        public static string _机台正常未夹持状态复位 => MessageLookup.Get(nameof(_机台正常未夹持状态复位));
        public static string _机台气压异常或枪架卡住_Z轴枪架取放实时坐标执行指定坐标失败 => MessageLookup.Get(nameof(_机台气压异常或枪架卡住_Z轴枪架取放实时坐标执行指定坐标失败));
        public static string _机械臂ID不正确_已取消接枪操作无法执行 => MessageLookup.Get(nameof(_机械臂ID不正确_已取消接枪操作无法执行));
        public static string _枪头取放实时Z坐标高于夹取Z坐标_已取消接枪操作无法执行 => MessageLookup.Get(nameof(_枪头取放实时Z坐标高于夹取Z坐标_已取消接枪操作无法执行));
        public static string _枪架ID不正确_已取消接枪操作无法执行 => MessageLookup.Get(nameof(_枪架ID不正确_已取消接枪操作无法执行));
        public static string _枪架卡住_枪头接取过程X_Y轴执行到枪架坐标_需要增加的坐标过大 => MessageLookup.Get(nameof(_枪架卡住_枪头接取过程X_Y轴执行到枪架坐标_需要增加的坐标过大));
        public static string _移动到枪架时枪架取放枪实时Z坐标过高_尝试降低该坐标异常 => MessageLookup.Get(nameof(_移动到枪架时枪架取放枪实时Z坐标过高_尝试降低该坐标异常));
        public static string _设备类型非栓接设备 => MessageLookup.Get(nameof(_设备类型非栓接设备));
        /// <summary>
        /// This key ends with a trailing underscore, like _分料机构取料数据异常_ above. Dropping that
        /// underscore in a rename produces a different key from the one requested now.
        /// </summary>
        public static string _请先设备初始化_ => MessageLookup.Get(nameof(_请先设备初始化_));
        public static string _请先设备回零 => MessageLookup.Get(nameof(_请先设备回零));
    }
}
