// Stand-in for the maker's DriverManager.TipsComp: homing set-up of the tip channels.
namespace DriverManager
{
    public partial class TipsComp
    {
        public void SetRackArr() { }
        public bool HomeInit() => Connected;
    }
}
