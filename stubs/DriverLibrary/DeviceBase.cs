// Stand-in for the maker's DriverLibrary.DeviceBase: process-wide device settings (speed, emergency stop).
using System.Threading;

namespace DriverLibrary
{
    public partial class DeviceBase
    {
        public enum EmgStopType { None = 0, Stop = 1, Disable = 2 }

        public static float GlobalSpeed { get; set; } = 10f;
        public static EmgStopType EMGStopType { get; set; } = EmgStopType.Stop;
        public static bool IsEMGStop { get; set; }
    

        public static void ClearCancellationTokenSource(CancellationTokenSource cts)
        {
            try { cts?.Cancel(); cts?.Dispose(); }
            catch (System.ObjectDisposedException) { }
        }
    
    }
}
