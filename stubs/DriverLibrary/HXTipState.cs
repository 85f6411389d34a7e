// Stand-in for the maker's DriverLibrary.HXTipState: a snapshot of one channel (tip mounted, liquid volume).

namespace DriverLibrary
{
    public partial class HXTipState
    {
        public bool Mounted { get; set; }
        public float VolumePosTheoretical { get; set; }
    

        public float CurrentVolume => VolumePosTheoretical;
    
    }
}
