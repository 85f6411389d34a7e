// Stand-in for the maker's analog output writer (SupportsComp.WriteAnalog): writes channel values
// into the support unit's memory; Return tells whether every write was taken.
using System.Collections.Generic;

namespace DriverManager
{
    public partial class AnalogWriter
    {
        private readonly SupportsComp owner;
        public AnalogWriter(SupportsComp owner) { this.owner = owner; Return = owner.Connected; }

        public bool Return { get; private set; }

        /// <summary>Channel 1 is the FFU speed (0..100 percent).</summary>
        public AnalogWriter Write(int channel, int value)
        {
            owner.Analog[channel] = value;
            if (channel == 1) Return &= owner.SetFFUSpeed(1, value);
            return this;
        }
    }
}
