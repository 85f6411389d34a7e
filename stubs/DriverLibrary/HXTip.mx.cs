// Stand-in for the maker's DriverLibrary.HXTip: the channel number of a tip, from config/<ModelType>/Components.json.
namespace DriverLibrary
{
    public partial class HXTip
    {
        public int TipId { get; set; }
        /// <summary>Code of the channel's last fault (0: none).</summary>
        public int ErrorCode { get; set; }
        /// <summary>Z at which the channel last found liquid.</summary>
        public float DetectedZ { get; set; }
        public float TipVol => MaxVolume;
        /// <summary>Plunger position (the volume held) and its upper limit.</summary>
        public float Pos => Volume;
        public float MaxZPos => MaxVolume;
        public float GetPositionWithDirection() => Position;
        public float GetPos() => Position;
        /// <summary>False for a channel switched off in config; the jobs skip it.</summary>
        public bool Usable { get; set; } = true;
    }
}
