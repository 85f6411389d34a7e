// Stand-in for the maker's TipsComp overloads that hand values back by ref.
using System.Collections.Generic;
using DriverManager;

namespace DriverLibrary
{
    public static partial class TipsCompExtensions
    {
        public static bool CheckTipMound(this TipsComp comp, string name, bool state, ref bool isAll) { bool ok = comp.CheckTipMound(name, state, out bool v); isAll = v; return ok; }
        public static bool CheckTipMound(this TipsComp comp, IEnumerable<string> names, bool state, ref bool isAll) { bool ok = comp.CheckTipMound(names, state, out bool v); isAll = v; return ok; }
        public static bool CheckTipMound(this TipsComp comp, IEnumerable<string> names, bool state, ref bool isAll, ref List<string> others) { bool ok = comp.CheckTipMound(names, state, out bool v, out List<string> o); isAll = v; others = o; return ok; }
    }
}
