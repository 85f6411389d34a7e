// Stand-in for the maker's DriverManager.SupportsComp: its analog outputs.
using System.Collections.Generic;

namespace DriverManager
{
    public partial class SupportsComp
    {
        public Dictionary<int, int> Analog { get; } = new Dictionary<int, int>();
        public AnalogWriter WriteAnalog() => new AnalogWriter(this);
    }
}
