// Stand-in for the maker's DriverLibrary.HXTip: the channel number the Elisa mix reports.
namespace DriverLibrary
{
    public partial class HXTip
    {
        [Newtonsoft.Json.JsonIgnore] public int TipIndex => Id;
        /// <summary>The channel's state (the Elisa dispense reads its current volume through it).</summary>
        [Newtonsoft.Json.JsonIgnore] public HXTip Status => this;
    }
}
