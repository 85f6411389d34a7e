// Stand-in for the maker's DriverLibrary.HXTip: one pipetting channel (tip held, tip type, liquid volume).
namespace DriverLibrary
{
    public partial class HXTip
    {
        public string Name { get; set; }
        /// <summary>The Z axis that carries the channel.</summary>
        public string ZAxis { get; set; }
        public bool HasTip { get; set; }
        public int TipType { get; set; }
        public float Volume { get; set; }
        public float MaxVolume { get; set; }
        public float Position { get; set; }
        public float HostAxisPlace { get; set; }
        public string TipName => Name;
        public HXTipState TipState => new HXTipState { Mounted = HasTip, VolumePosTheoretical = Volume };
    }
}
