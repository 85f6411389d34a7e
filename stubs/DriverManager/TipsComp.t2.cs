// Stand-in for the maker's DriverManager.TipsComp: members the T200 machine calls (tip mound enable, rinse).
namespace DriverManager
{
    public partial class TipsComp
    {
        public bool TipMoundEnabled { get; private set; } = true;
        public bool EnableTipMound(bool enable) { TipMoundEnabled = enable; return Connected; }
        /// <summary>Rinses the named tip mound channel: it succeeds when that channel exists.</summary>
        public bool Rinserx2(string name) => GetTip(name) != null;
    }
}
