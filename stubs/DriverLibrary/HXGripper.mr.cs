// Stand-in for the maker's DriverLibrary.HXGripper: the settings the mRNA machine reads, from config.
namespace DriverLibrary
{
    public partial class HXGripper
    {
        public bool IsEnableInfrared { get; set; }
        public float YieldEndAxisxPos { get; set; }
        public float YieldEndAxisyPos { get; set; }
    }
}
