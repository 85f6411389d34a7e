// Stand-in for the maker's DriverManager.TipsComp: the tip channels' axes seen as an axes component
// (same axis objects), as the MITAFEN plunger moves read them.
using Newtonsoft.Json;

namespace DriverManager
{
    public partial class TipsComp
    {
        /// <summary>Opens the channel's tip holder: the channel must exist.</summary>
        public bool OpenTipLeftAxles(string name) => Connected && GetTip(name) != null;
        /// <summary>The liquid volume last set for each channel's well (kept for liquid following).</summary>
        [JsonIgnore] public System.Collections.Generic.Dictionary<string, float> CurLiquidVolumes { get; } = new System.Collections.Generic.Dictionary<string, float>();
        public bool SetCurLiquidVolume(string name, float volume, float a, float b)
        {
            if (!Connected || GetTip(name) == null) return false;
            CurLiquidVolumes[name] = volume;
            return true;
        }
        [JsonIgnore] public AxesComp AxesComp => new AxesComp { Name = Name, Connected = Connected, Axes = Axes };
            /// <summary>The highest liquid level on the named channel's plate: the level last set for it, else 0.</summary>
        public float GetHihtestLiquidLevelInMicroPlates(string name) => CurLiquidVolumes.TryGetValue(name, out float v) ? v : 0f;
    }
}
