// Stand-in for the maker's DriverLibrary.HXTip: the channel state views the NucleicAcid_1/NucleicAcid_2/mRNA
// machines read.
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
        [Newtonsoft.Json.JsonIgnore] public float CurrentVolume => Volume;
        [Newtonsoft.Json.JsonIgnore] public float ActualPosition => Position;
    }

    public partial class HXTipTag
    {
        public bool IsLoaded { get; set; }
    }
}
