// Stand-in for the maker's DriverLibrary.HXAxis: the position and state names the MITAFEN jobs read.
using Newtonsoft.Json;

namespace DriverLibrary
{
    public partial class HXAxis
    {
        [JsonIgnore] public float dPosition => Position;
        [JsonIgnore] public HXAxisState AxisState => new HXAxisState { IsAlarm = IsAlarm, State = IsAlarm ? 2 : IsRun ? 1 : 0 };
        public double GetPosi() => Position;
        [JsonIgnore] public HXAxis Status => this;
    }
}
