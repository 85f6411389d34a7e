// Stand-in for the maker's DriverManager.TipsComp (X3 members): the tip of a tip type given as a number.
using System.Linq;

namespace DriverManager
{
    public partial class TipsComp
    {
        public global::DriverLibrary.HXTip GetTipByType(int type) => Tips.FirstOrDefault(t => t.TipType == type);
    }
}
