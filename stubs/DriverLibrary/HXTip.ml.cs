// Stand-in for the maker's DriverLibrary.HXTip: the channel's data view (Lite200).
using Newtonsoft.Json;

namespace DriverLibrary
{
    public partial class HXTip
    {
        /// <summary>The channel's own data (the Lite200 machine reads its name through it).</summary>
        [JsonIgnore] public HXTip TipData => this;

        // The Elisa machine's view of a channel.
        public int TipIndex { get; set; }
        /// <summary>Highest plunger position a drop may drive to.</summary>
        public float DropCurrentPos { get; set; } = 1000;
        /// <summary>The channel's plunger axis: the component axis of the same name.</summary>
        [JsonIgnore] public HXAxis PAxis => DriverManager.TipsComp.CurrentInstance?.FindAxis(Name) ?? new HXAxis { Name = Name };
        [JsonIgnore] public HXTipStatus Status => new HXTipStatus { CurrentVolume = Volume };
    }

    public partial class HXTipStatus
    {
        public float CurrentVolume { get; set; }
    }
}
