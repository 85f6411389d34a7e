// Stand-in for the maker's DriverManager.SimulationData: the host's test (simulation) mode and its
// simulated digital outputs, kept in memory. Test mode is off unless a caller turns it on.
using System.Collections.Generic;

namespace DriverManager
{
    public static partial class SimulationData
    {
        public static bool IsTest { get; set; }
        public static Dictionary<int, bool> DOStatus { get; } = new Dictionary<int, bool>();
        public static bool GetDOStatus(int channel, out bool status) => DOStatus.TryGetValue(channel, out status);
    }
}
