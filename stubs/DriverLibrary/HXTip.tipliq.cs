// Stand-in for the maker's DriverLibrary.HXTip: the channel settings the tip and liquid jobs read
// (config/<ModelType>/): its plunger axis, capacity and lengths.
using System.Linq;
using Newtonsoft.Json;

namespace DriverLibrary
{
    public partial class HXTip
    {
        /// <summary>Name of the plunger axis that draws into this channel's tip.</summary>
        public string Plunger { get; set; }
        /// <summary>Lowest Z a mounted tip may reach.</summary>
        public float MinZ { get; set; }
        /// <summary>Longest tip the channel takes.</summary>
        public float MaxLength { get; set; }
        public float PipMountOffset { get; set; }
        public float[] PipMountList { get; set; } = new float[] { 0 };
        [JsonIgnore] public float Capacity => MaxVolume;
        [JsonIgnore] public HXTipTool Tool => new HXTipTool { Length = PipMountList.Max() };
        public float GetCmdPos() => Position;
    }

    public partial class HXTipTool
    {
        public float Length { get; set; }
    }
}
