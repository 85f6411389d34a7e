// Stand-in for the maker's DriverManager.Constant: output names of the Lite200 work cell.
namespace DriverManager
{
    public static partial class Constant
    {
        /// <summary>Output names of the work cell's lights, lamps and FFU.</summary>
        public static class WorkCellVariable
        {
            public const string FLOODLIGHT_SWITCH = "FLOODLIGHT_SWITCH";
            public const string STEARILIZING_LAMP1_SWITCH = "STEARILIZING_LAMP1_SWITCH";
            public const string FFU_STATUS = "FFU_STATUS";
        }
    }
}
