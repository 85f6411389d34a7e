// Stand-in for the maker's DriverLibrary.HXTip: the channel number of a tip, from config/<ModelType>/Components.json.
namespace DriverLibrary
{
    public partial class HXTip
    {
        public int TipId { get; set; }
        public float GetPositionWithDirection() => Position;
        /// <summary>False for a channel switched off in config; the jobs skip it.</summary>
        public bool Usable { get; set; } = true;
    }
}
