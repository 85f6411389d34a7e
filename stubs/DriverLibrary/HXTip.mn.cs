// Stand-in for the maker's DriverLibrary.HXTip: the channel state views the NucleicAcid_1/NucleicAcid_2/mRNA
// machines read.
using System.Linq;

namespace DriverLibrary
{
    public partial class HXTip
    {
        public HXTipTag Tag => new HXTipTag { IsLoaded = HasTip };
        /// <summary>Channel number, from config.</summary>
        public int Id { get; set; }
        /// <summary>Set in config for a channel that collides with a neighbour's tip.</summary>
        public int HasInterbedInterferenceWithTip { get; set; }
        /// <summary>Liquid level found by the last detection (Z of the channel), and the reason code of its last failure.</summary>
        public float LiquidLevel { get; set; }
        public int ReasonCode { get; set; }
        [Newtonsoft.Json.JsonIgnore] public float LiquidZ => LiquidLevel;
        [Newtonsoft.Json.JsonIgnore] public float LiquidLevelZ => LiquidLevel;
        public HXTip() { }
        /// <summary>The channel with this number; AxisZ names the configured channel that has the number.</summary>
        public HXTip(int channel) { Id = channel; }
        [Newtonsoft.Json.JsonIgnore] public string AxisZ => global::DriverLibrary.Singleton<global::DriverManager.DriverLibrary.ComponentsManager>.Instance.ComponentDic.Values
            .OfType<global::DriverManager.TipsComp>().SelectMany(c => c.Tips).FirstOrDefault(t => t.Id == Id)?.Name;
        [Newtonsoft.Json.JsonIgnore] public float CurrentVolume => Volume;
        [Newtonsoft.Json.JsonIgnore] public float ActualPosition => Position;
        [Newtonsoft.Json.JsonIgnore] public HXTipConfig Config => new HXTipConfig { Index = Id };
    }

    public partial class HXTipConfig
    {
        public int Index { get; set; }
    }

    public partial class HXTipTag
    {
        public bool IsLoaded { get; set; }
    }
}
