// Stand-in for the maker's DriverLibrary.HXTip: the Z axis that carries the channel (X9 jobs).
using System.Linq;

namespace DriverLibrary
{
    public partial class HXTip
    {
        [Newtonsoft.Json.JsonIgnore] public HXAxis ownAxis => Singleton<global::DriverManager.DriverLibrary.ComponentsManager>.Instance.ComponentDic.Values
            .OfType<global::DriverManager.TipsComp>().Select(c => c.FindAxis(ZAxis ?? Name)).FirstOrDefault(a => a != null);
        /// <summary>Read as a number, a channel gives its position.</summary>
        public static explicit operator float(HXTip tip) => tip.Position;
    }
}
