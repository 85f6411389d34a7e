// Stand-in for the maker's DriverManager.TipsComp: the tip release the T200 machine calls.
namespace DriverManager
{
    public partial class TipsComp
    {
        /// <summary>Releases (ejects) the tip held by the channel.</summary>
        public bool ReleaseControl(string name) => Connected && UnloadTip(name);
        /// <summary>Volume the channel's proportional (plunger) drive is set to, per channel.</summary>
        public System.Collections.Generic.Dictionary<string, double> ProportionVolumes { get; } = new System.Collections.Generic.Dictionary<string, double>();
        public bool SetProportionVolume(string name, double volume, float a, float b)
        {
            if (!Connected || GetTip(name) == null || volume < 0) return false;
            ProportionVolumes[name] = volume;
            return true;
        }
        /// <summary>Needle check at a height: the channel must hold its tip.</summary>
        public bool CheckATip(string name, float etalonZ, float velocity, float pressure) => Connected && (GetTip(name)?.HasTip ?? false);
    }
}
