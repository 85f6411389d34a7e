// Stand-in for the maker's DriverLibrary.HXAxis: the members the T400 machine (MachineT400) reads.
using Newtonsoft.Json;

namespace DriverLibrary
{
    public partial class HXAxis
    {
        public int HomeRank { get; set; }
        public bool IsEnable { get; set; } = true;
        [JsonIgnore] public float CurMPosition => Position;
        [JsonIgnore] public float CommandPosition => Position;
        [JsonIgnore] public float GetAxisPos => Position;
        [JsonIgnore] public float pvalue => Position;
        [JsonIgnore] public HXAxis AxisLocation => this;
        [JsonIgnore] public string AxesName => Name;
        public float GetAxisCurrentPosition() => Position;
    }
}
