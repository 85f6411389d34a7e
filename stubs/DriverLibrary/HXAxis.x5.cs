// Stand-in for the maker's DriverLibrary.HXAxis (X5 members): the position the axis was last sent to.
namespace DriverLibrary
{
    public partial class HXAxis
    {
        public float GetTargetPos() => Position;
    }
}

namespace DriverLibrary
{
    public partial class HXAxis
    {
        /// <summary>The axis' position in machine coordinates.</summary>
        [Newtonsoft.Json.JsonIgnore] public float MachinePos => Position;
    }
}

namespace DriverLibrary
{
    public partial class HXAxis
    {
        /// <summary>The axis is in error (its alarm).</summary>
        [Newtonsoft.Json.JsonIgnore] public bool ERR => IsAlarm;
    }
}

namespace DriverLibrary
{
    // X5 Place: the axis' device reading, its settings (the axis itself), its travel limits and its origin offset.
    public partial class HXAxis
    {
        public float GetCurrentDeviceValue() => Position;
        [Newtonsoft.Json.JsonIgnore] public HXAxis Config => this;
        [Newtonsoft.Json.JsonIgnore] public float LowerLimit => MinPos;
        [Newtonsoft.Json.JsonIgnore] public float UpperLimit => MaxPos;
        public float OriginOffset { get; set; }
    }
}

namespace DriverLibrary
{
    // X5 Coating: what the axis carries (config), and its position in machine coordinates.
    public partial class HXAxis
    {
        public HXAxisType TypeEnt { get; set; }
        [Newtonsoft.Json.JsonIgnore] public float ActualCoordinate => Position;
    }
}

namespace DriverLibrary
{
    // X5 Pick (config): the axis' safe position for tips, its height reference and its homing direction (negative: homes downward).
    public partial class HXAxis
    {
        public float TipSafePos { get; set; }
        public float Height { get; set; }
        public float HomeDir { get; set; }
    }
}
