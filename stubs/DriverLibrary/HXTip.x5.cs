// Stand-in for the maker's DriverLibrary.HXTip (X5 members): the plunger's target and its travel limit (HostAxisPlace, config).
namespace DriverLibrary
{
    public partial class HXTip
    {
        public float GetTargetPos() => Position;
        public float GetLimitdistance() => HostAxisPlace;
    }
}
