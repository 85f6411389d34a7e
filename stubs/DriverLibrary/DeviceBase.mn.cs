// Stand-in for the maker's DriverLibrary.DeviceBase helper that releases a job's token source.
using System.Threading;

namespace DriverLibrary
{
    public partial class DeviceBase
    {
        public static void ClearCancellationTokenSource(CancellationTokenSource cts)
        {
            try { cts?.Cancel(); cts?.Dispose(); }
            catch (System.ObjectDisposedException) { }
        }
    }
}
