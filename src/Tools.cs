using System.Threading;

namespace DriverLib.Engine
{
    /// <summary>Small helpers the machine classes call as Tools.X.</summary>
    public static partial class Tools
    {
        /// <summary>Cancels and releases a token source; a source already released is left alone.</summary>
        public static void CancelTokenSourceSafe(CancellationTokenSource cts)
        {
            try
            {
                cts?.Cancel();
                cts?.Dispose();
            }
            catch (System.ObjectDisposedException)
            {
            }
        }
    }
}
