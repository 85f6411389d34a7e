// Stand-in for the maker's DriverLibrary.HXTip: the channel's data view (Lite200).
using Newtonsoft.Json;

namespace DriverLibrary
{
    public partial class HXTip
    {
        /// <summary>The channel's own data (the Lite200 machine reads its name through it).</summary>
        [JsonIgnore] public HXTip TipData => this;
    }
}
