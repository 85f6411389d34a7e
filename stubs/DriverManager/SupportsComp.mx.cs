// Stand-in for the maker's DriverManager.SupportsComp: its analog outputs.
using System.Collections.Generic;

namespace DriverManager
{
    public partial class SupportsComp
    {
        public Dictionary<int, int> Analog { get; } = new Dictionary<int, int>();
        public AnalogWriter WriteAnalog() => new AnalogWriter(this);
        /// <summary>Runs FFU <paramref name="id"/> at <paramref name="speed"/> percent.</summary>
        public bool set_Mode(int id, int speed) => SetFFUSpeed(id, speed);
        /// <summary>Sets the PWM duty (percent) that drives FFU <paramref name="id"/>.</summary>
        public bool SetPWMWidth(int id, int speed) => SetFFUSpeed(id, speed);
    }
}
