using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Names the T200 machine's UnloadTip reads: the rack position, the safe height and the pull-off offset.
    public partial class UnloadTipsMParam
    {
        [JsonIgnore] public float AX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float AY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float AZ { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float SafeZ { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public bool IsInit { get => isPullTip; set => isPullTip = value; }
        [JsonIgnore] public float offsetX { get => pull_offset_x; set => pull_offset_x = value; }
        [JsonIgnore] public float offsetY { get => pull_offset_y; set => pull_offset_y = value; }
        [JsonIgnore] public float offsetZ { get => pull_offset_z; set => pull_offset_z = value; }
    }
}
