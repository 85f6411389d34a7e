// Stand-in for the maker's DriverLibrary.HXAxis (MITAFEN members): commanded and encoder positions; a move lands at once, so both are the position.
using Newtonsoft.Json;

namespace DriverLibrary
{
    public partial class HXAxis
    {
        [JsonIgnore] public float CmdPosition => Position;
        [JsonIgnore] public float EncPosition => Position;
        /// <summary>Distance from the axis' zero.</summary>
        [JsonIgnore] public float ZeroPos => Position;
        /// <summary>Highest current the axis' motor may draw while moving (config).</summary>
        public float MovingCurrent { get; set; }
        /// <summary>The axis' present status (its motor settings).</summary>
        [JsonIgnore] public HXAxisCurStatus CurStatus => new HXAxisCurStatus { MovingCurrent = MovingCurrent };
        /// <summary>An axis compared with a name: the axis has that name.</summary>
        public static bool operator ==(string name, HXAxis axis) => name == null ? axis is null : name == axis?.Name;
        public static bool operator !=(string name, HXAxis axis) => !(name == axis);
    }

    public partial class HXAxisCurStatus
    {
        public float MovingCurrent { get; set; }
    }
}
