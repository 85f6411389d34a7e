// Stand-in for the maker's DriverLibrary.HXAxis: the axis members MachineSH reads; all read the in-memory state.
using Newtonsoft.Json;

namespace DriverLibrary
{
    public partial class HXAxis
    {
        /// <summary>Physical role letter of the axis (X, Y, Z, R ...), from config.</summary>
        public string Physics { get; set; }
        public AxisType Type { get; set; }
        public Unit Unit { get; set; } = Unit.mm;
        /// <summary>Origin offset of the axis in its own unit, from config.</summary>
        public float Origin { get; set; }
        [JsonIgnore] public float Max => MaxPos;
        [JsonIgnore] public float PosMax => MaxPos;
        [JsonIgnore] public float PosMin => MinPos;
        [JsonIgnore] public float curPos => Position;
        public float GetPos() => Position;
        public float GetFactPos() => Position;
        public double GetRawPos() => Position;
    }
}
