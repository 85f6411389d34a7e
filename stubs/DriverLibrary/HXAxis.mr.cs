// Stand-in for the maker's DriverLibrary.HXAxis: the settings the mRNA machine reads, from config.
using Newtonsoft.Json;

namespace DriverLibrary
{
    public partial class HXAxis
    {
        public float DefaultPos { get; set; }
        public float SafeDefaultPos { get; set; }
        [JsonIgnore] public float MinPosition => MinPos;
        /// <summary>The axis' top (retracted) position.</summary>
        public float UpPoint { get; set; }
        public float GetPosNew() => Position;
        public float GetUpPoint() => UpPoint;
        public float PositionCurrent() => Position;
    }
}
