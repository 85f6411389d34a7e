// Stand-in for the maker's DriverManager.TipsComp: the form of CheckSafeMoveZ whose last argument is ref (MachineElisa.Mix).
using System.Collections.Generic;

namespace DriverLibrary
{
    public static class TipsCompMixedRefExtensions
    {
        public static bool CheckSafeMoveZ(this DriverManager.TipsComp tips, IEnumerable<string> names, float[] targets, out bool allSafe, out List<int> unsafeIndexes, out bool liftSafe, ref float[] liftHeights)
            => tips.CheckSafeMoveZ(names, targets, out allSafe, out unsafeIndexes, out liftSafe, out liftHeights);
    }
}
