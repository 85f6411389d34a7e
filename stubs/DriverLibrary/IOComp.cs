// Stand-in for the maker's DriverLibrary.IOComp: the IO board that reports when the e-stop output has finished.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace DriverLibrary
{
    public partial class IOComp : Singleton<IOComp>
    {
        /// <summary>The simulated e-stop output finishes at once, so the callback runs unless the wait was cancelled.</summary>
        public Task WaitEStopOutFinish(Action onFinish, CancellationToken token) => Task.Run(onFinish, token);
    }
}
