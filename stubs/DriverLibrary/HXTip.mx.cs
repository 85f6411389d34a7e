// Stand-in for the maker's DriverLibrary.HXTip: the channel number of a tip, from config/<ModelType>/Components.json.
namespace DriverLibrary
{
    public partial class HXTip
    {
        public int TipId { get; set; }
    }
}
