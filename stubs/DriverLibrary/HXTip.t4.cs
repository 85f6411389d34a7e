// Stand-in for the maker's DriverLibrary.HXTip: the members the T400 machine (MachineT400) reads.
using Newtonsoft.Json;

namespace DriverLibrary
{
    public partial class HXTip
    {
        public float MaxPos { get; set; }
        public float DetectedHeight { get; set; }
        [JsonIgnore] public float CurPos => Position;
        public float GetAxisCurrentPosition() => Position;
        [JsonIgnore] public int ID => Id;
        [JsonIgnore] public HXTip Liquid => this;
    }

    public partial class HXTipConfig
    {
        [JsonIgnore] public int Channel => Index;
    }
}
