// Stand-in for the maker's DriverLibrary.HXTip: the tip state view the NucleicAcid_1 machine reads.
namespace DriverLibrary
{
    public partial class HXTip
    {
        public HXTipTag Tag => new HXTipTag { IsLoaded = HasTip };
    }

    public partial class HXTipTag
    {
        public bool IsLoaded { get; set; }
    }
}
