// Stand-in for the maker's DriverLibrary.HXTip: the tip-channel members MachineSH reads.
using Newtonsoft.Json;

namespace DriverLibrary
{
    public partial class HXTip
    {
        /// <summary>The channel's offset from the head's reference point, from config.</summary>
        public float OffsetX { get; set; }
        public float OffsetY { get; set; }
        /// <summary>Z of the channel when the gripper gap is at the part, from config.</summary>
        public float PartZPosition { get; set; }
        [JsonIgnore] public float GetPartZPosition => PartZPosition;
        [JsonIgnore] public HXTip _tip => this;
        [JsonIgnore] public float LiquidVolume => Volume;
        [JsonIgnore] public string name => Name;
        [JsonIgnore] public float curPos => Position;
        [JsonIgnore] public float maxPos => HostAxisPlace;
        /// <summary>The Z axis that carries the tip (same name) on the tip head.</summary>
        public static explicit operator HXAxis(HXTip tip) => tip == null ? null : global::DriverManager.TipsComp.CurrentInstance?.FindAxis(tip.Name);
        public static explicit operator HXTip(HXAxis axis) => axis == null ? null : global::DriverManager.TipsComp.CurrentInstance?.GetTip(axis.Name);
    }
}
