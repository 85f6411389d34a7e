// Stand-in for the maker's DriverLibrary.IAsyncResultExtensions: waits for a started task to end.
using System;

namespace DriverLibrary
{
    public static partial class IAsyncResultExtensions
    {
        public static void WaitAsyncResultFinish(IAsyncResult result) => result.AsyncWaitHandle.WaitOne();
    }
}
