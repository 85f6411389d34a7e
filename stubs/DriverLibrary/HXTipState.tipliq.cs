// Stand-in for the maker's DriverLibrary.HXTipState: the volume name the WH dispense reads.
namespace DriverLibrary
{
    public partial class HXTipState
    {
        public float CurrentVolume => VolumePosTheoretical;
    }
}
