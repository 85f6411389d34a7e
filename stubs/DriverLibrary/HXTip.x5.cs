// Stand-in for the maker's DriverLibrary.HXTip (X5 members): the plunger's target and its travel limit (HostAxisPlace, config).
namespace DriverLibrary
{
    public partial class HXTip
    {
        public float GetTargetPos() => Position;
        public float GetLimitdistance() => HostAxisPlace;
    }
}

namespace DriverLibrary
{
    public partial class HXTip
    {
        /// <summary>Most a tip on this channel draws in one go (config).</summary>
        public float TipLength { get; set; }
    }
}
