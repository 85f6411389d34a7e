// Stand-in for the maker's DriverLibrary.HXTip (mRNA members): the plunger's travel, as a volume, and the channel's number.
namespace DriverLibrary
{
    public partial class HXTip
    {
        [Newtonsoft.Json.JsonIgnore] public float AxisLength => MaxVolume;
        [Newtonsoft.Json.JsonIgnore] public int Channel => Index;
    }
}
