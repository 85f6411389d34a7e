// Stand-in for the maker's DriverManager.TipsComp: the tip channels' axes seen as an axes component
// (same axis objects), as the MITAFEN plunger moves read them.
using Newtonsoft.Json;

namespace DriverManager
{
    public partial class TipsComp
    {
        /// <summary>Opens the channel's tip holder: the channel must exist.</summary>
        public bool OpenTipLeftAxles(string name) => Connected && GetTip(name) != null;
        [JsonIgnore] public AxesComp AxesComp => new AxesComp { Name = Name, Connected = Connected, Axes = Axes };
    }
}
