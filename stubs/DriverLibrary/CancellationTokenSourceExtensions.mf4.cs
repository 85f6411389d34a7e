// Stand-in for the maker's DriverLibrary cancellation helper (MITAFEN member): cancels a source that may already be freed.
using System;
using System.Threading;

namespace DriverLibrary
{
    public static partial class CancellationTokenSourceExtensions
    {
        public static void SafeCancel(this CancellationTokenSource source)
        {
            try { source?.Cancel(); } catch (ObjectDisposedException) { }
        }
    }
}
