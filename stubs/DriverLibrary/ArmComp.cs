// Stand-in for the maker's arm component that keeps the tips pressed on while a pipetting job runs.
namespace DriverLibrary
{
    public partial class ArmComp
    {
        public bool TipsAttached { get; private set; }
        public bool AttachTip() => TipsAttached = true;
    }
}
