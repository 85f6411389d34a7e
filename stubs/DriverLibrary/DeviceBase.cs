// Stand-in for the maker's DriverLibrary.DeviceBase: process-wide device settings (speed, emergency stop).
namespace DriverLibrary
{
    public partial class DeviceBase
    {
        public enum EmgStopType { None = 0, Stop = 1, Disable = 2 }

        public static float GlobalSpeed { get; set; } = 10f;
        public static EmgStopType EMGStopType { get; set; } = EmgStopType.Stop;
        public static bool IsEMGStop { get; set; }
    }
}
