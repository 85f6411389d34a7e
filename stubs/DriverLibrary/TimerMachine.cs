// Stand-in for the maker's DriverLibrary.TimerMachine: the process clock; McTotalTime is the time since
// the process started.
using System;
using System.Diagnostics;

namespace DriverLibrary
{
    public partial class TimerMachine
    {
        public TimeSpan McTotalTime { get; private set; }

        public static TimerMachine GetProcessStatusInfo()
            => new TimerMachine { McTotalTime = DateTime.Now - Process.GetCurrentProcess().StartTime };
    }
}
