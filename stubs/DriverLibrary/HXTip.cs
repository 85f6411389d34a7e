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
        /// <summary>Depth of the tip rack: a press of the channel's Z axis to it (or deeper) mounts a tip; 0 never does.</summary>
        public float PickZ { get; set; }
        public string TipName => Name;

        /// <summary>The channel's Z axis reached z.</summary>
        public void PressTo(float z)
        {
            if (PickZ > 0 && z >= PickZ) HasTip = true;
        }
        public HXTipState TipState => new HXTipState { Mounted = HasTip, VolumePosTheoretical = Volume };
    }
}
