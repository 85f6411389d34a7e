// Stand-in for the maker's TipsComp overloads that hand values back by ref or out, as the base
// machine's tip and liquid jobs call them.
using System.Collections.Generic;
using DriverManager;

namespace DriverLibrary
{
    public static partial class TipsCompExtensions
    {
        public static bool CheckSafeMoveZ(this TipsComp comp, IEnumerable<string> names, float[] targets, ref bool allSafe, ref List<int> unsafeIndexes, ref bool liftSafe, ref float[] liftHeights)
        {
            bool ok = comp.CheckSafeMoveZ(names, targets, out bool a, out List<int> u, out bool l, out float[] h);
            allSafe = a; unsafeIndexes = u; liftSafe = l; liftHeights = h;
            return ok;
        }
        public static bool Aspirate(this TipsComp comp, out AlarmCodeType[] codes, IEnumerable<string> names, float[] volumes, bool isLiquidDetect, bool isWait)
        {
            codes = null;
            return comp.Aspirate(ref codes, names, volumes, isLiquidDetect, isWait);
        }
    }
}
