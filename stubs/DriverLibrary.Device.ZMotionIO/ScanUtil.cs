// Stand-in for the maker's DriverLibrary.Device.ZMotionIO.ScanUtil: the scan timer (ms since Update).
using System.Diagnostics;

namespace DriverLibrary.Device.ZMotionIO
{
    public static partial class ScanUtil
    {
        private static readonly Stopwatch watch = new Stopwatch();
        public static long Update() { watch.Restart(); return 0; }
        public static float GetTimeLapse() => (float)watch.Elapsed.TotalMilliseconds;
    }
}
