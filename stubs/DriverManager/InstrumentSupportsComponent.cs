// Stand-in for the maker's DriverManager.InstrumentSupportsComponent: the support board that also drives the FFU fan speed.
using System.Collections.Generic;
namespace DriverManager
{
    public partial class InstrumentSupportsComponent : SupportsComp
    {
        /// <summary>Last speed (0..100) set per fan channel.</summary>
        public Dictionary<int, int> FanSpeeds { get; } = new Dictionary<int, int>();
        public bool Scan(int channel, int speed)
        {
            if (!Connected) return false;
            FanSpeeds[channel] = speed;
            return true;
        }
    }
}
