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
        /// <summary>The motor kind (config; 2: screw drive) and the speed setting of the axis (config).</summary>
        public int MotorType { get; set; }
        /// <summary>Offset of the axis' zero from its home switch (config).</summary>
        public float ZeroOffsetPos { get; set; }
        public float Sps { get; set; }
        /// <summary>The axis' position in millimetres (positions are kept in millimetres).</summary>
        public static float UnitToMillimeter(HXAxis axis) => axis.Position;
        /// <summary>An axis is written as its name.</summary>
        public override string ToString() => Name;
        /// <summary>An axis compared with a name: the axis has that name.</summary>
        public static bool operator ==(string name, HXAxis axis) => name == null ? axis is null : name == axis?.Name;
        public static bool operator !=(string name, HXAxis axis) => !(name == axis);
    }

    public partial class HXAxisCurStatus
    {
        public float MovingCurrent { get; set; }
    }
}
