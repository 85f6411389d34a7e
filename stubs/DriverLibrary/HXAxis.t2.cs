// Stand-in for the maker's DriverLibrary.HXAxis: named positions of an axis (T200 gripper indexer), from config.
using System.Collections.Generic;

namespace DriverLibrary
{
    public partial class HXAxis
    {
        public Dictionary<string, float> NamedPositions { get; set; } = new Dictionary<string, float>();
        /// <summary>The upper software limit (the range's top).</summary>
        [Newtonsoft.Json.JsonIgnore] public float SoftwarePosLimitMinus => MaxPos;
        public bool GetAlarmState() => IsAlarm;
        public float FindPosByName(string name) => name != null && NamedPositions.TryGetValue(name, out float p) ? p : 0f;
    }
}
