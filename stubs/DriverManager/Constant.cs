// Stand-in for the maker's DriverManager.Constant: names of the machine's IO signals.

namespace DriverManager
{
    public static partial class Constant
    {
        public const string IO_EMGStop = "IO_EMGStop";
        public const string DI_GrippersComp_雷射传感器输入E = "DI_GrippersComp_雷射传感器输入E";
        public const string DO_X轴单元_FFU风机开关 = "DO_X轴单元_FFU风机开关";
        public const string DO_X轴单元_杀菌灯开关 = "DO_X轴单元_杀菌灯开关";
    

        /// <summary>Output names of the work cell's lights, lamps and FFU.</summary>
        public static class WorkCellVariable
        {
            public const string FLOODLIGHT_SWITCH = "FLOODLIGHT_SWITCH";
            public const string STEARILIZING_LAMP1_SWITCH = "STEARILIZING_LAMP1_SWITCH";
            public const string FFU_STATUS = "FFU_STATUS";
        }
    
    }
}
