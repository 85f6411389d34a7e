// Stand-in for the maker's DriverLibrary.HXTip: the channel number the mRNA machine reports.
namespace DriverLibrary
{
    public partial class HXTip
    {
        [Newtonsoft.Json.JsonIgnore] public int Index => Id;
    }
}
