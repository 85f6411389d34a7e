// Stand-in for the maker's DriverLibrary.HXAxisState: an axis's state word as the MITAFEN jobs read it.

namespace DriverLibrary
{
    public partial class HXAxisState
    {
        public bool IsAlarm { get; set; }
        /// <summary>0 = idle, 1 = running, 2 = alarm.</summary>
        public int State { get; set; }
    

        public float currentVelocity { get; set; }
    
    }
}
