// Stand-in for the maker's DriverLibrary.HXAxis: the members the T400 machine (MachineT400) reads.
using Newtonsoft.Json;

namespace DriverLibrary
{
    public partial class HXAxis
    {
        public int HomeRank { get; set; }
        public bool IsBeltless { get; set; }
        public float DefaultPosition { get; set; }
        public bool IsEnable { get; set; } = true;
        [JsonIgnore] public float CurMPosition => Position;
        [JsonIgnore] public float CommandPosition => Position;
        [JsonIgnore] public float GetAxisPos => Position;
        [JsonIgnore] public float pvalue => Position;
        [JsonIgnore] public HXAxis AxisLocation => this;
        [JsonIgnore] public string AxesName => Name;
        public float GetAxisCurrentPosition() => Position;
        /// <summary>The axis stands away from its safe position, so a Z move is needed to bring it there.</summary>
        [JsonIgnore] public bool ZmoveRequired => System.Math.Abs(Position - SafePos) > 0.01f;
        /// <summary>The axis has found its origin (homed).</summary>
        [JsonIgnore] public bool IsOrigin => IsHomed;
    }

    public partial class HXAxisLimit
    {
        /// <summary>Read as a number, the limit is its forward (upper) end.</summary>
        public static implicit operator float(HXAxisLimit limit) => limit.Forward;
    }
}
