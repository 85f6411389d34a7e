// Stand-in for the maker's per-arm axis view (X5 members): the channels' Y axes and their tip (Z) names.
namespace DriverLibrary
{
    public partial class ArmAxes
    {
        public string[] TipName => set.TipsY;
        public string[] TipNames => set.Tips;
        public string[] TipsNames => set.Tips;
    }
}
