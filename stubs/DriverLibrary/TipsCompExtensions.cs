// Stand-in for the maker's TipsComp overloads that hand values back by ref.
using DriverManager;
using System.Collections.Generic;

namespace DriverLibrary
{
    public static partial class TipsCompExtensions
    {
        public static bool CheckTipMound(this TipsComp comp, string name, bool state, ref bool isAll) { bool ok = comp.CheckTipMound(name, state, out bool v); isAll = v; return ok; }
        public static bool CheckTipMound(this TipsComp comp, IEnumerable<string> names, bool state, ref bool isAll) { bool ok = comp.CheckTipMound(names, state, out bool v); isAll = v; return ok; }
        public static bool CheckTipMound(this TipsComp comp, IEnumerable<string> names, bool state, ref bool isAll, ref List<string> others) { bool ok = comp.CheckTipMound(names, state, out bool v, out List<string> o); isAll = v; others = o; return ok; }
    

        /// <summary>Several channels drawing (Aspirate) or giving back (Dispense) their volumes; follow settings are accepted.</summary>
        public static bool Aspirate(this TipsComp comp, ref AlarmCodeType[] codes, System.Collections.Generic.IEnumerable<string> names, float[] volumes, bool follow, int followMode,
            float followDistance, float followRatio, bool isDetect, bool isWait) => comp.Aspirate(ref codes, names, volumes, isDetect, isWait);
        public static bool Aspirate(this TipsComp comp, ref AlarmCodeType[] codes, System.Collections.Generic.IEnumerable<string> names, float[] volumes, bool follow, bool isFollow,
            float immersionDepth, float containerArea, bool isDetect, bool isWait) => comp.Aspirate(ref codes, names, volumes, isDetect, isWait);
        public static bool Dispense(this TipsComp comp, ref AlarmCodeType[] codes, System.Collections.Generic.IEnumerable<string> names, float[] volumes, bool follow, int followMode,
            float followDistance, float followRatio, float[] speeds, bool isWait)
        {
            var list = System.Linq.Enumerable.ToList(names);
            bool ok = comp.Dispense(out string failed, list, volumes, speeds ?? new float[list.Count], isWait);
            codes = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(list, n => n == failed && !ok ? AlarmCodeType.Warning : AlarmCodeType.None));
            return ok;
        }
        /// <summary>Liquid detection in its ref form.</summary>
        public static bool SOPALiqDet(this TipsComp comp, ref AlarmCodeType[] codes, System.Collections.Generic.IEnumerable<string> names, float speed, float threshold,
            float[] startZ, float[] endZ, bool smallVolume, int volume, object liquidParam, bool largeVolume, object extra)
        {
            bool ok = comp.SOPALiqDet(out AlarmCodeType[] c, names, speed, threshold, startZ, endZ, smallVolume, volume, liquidParam, largeVolume, extra);
            codes = c;
            return ok;
        }
        /// <summary>IsMoveStop in its out form (the instance one hands the flag back by ref).</summary>
        public static bool IsMoveStop(this AxesComp comp, HXAxis[] axes, out bool isStop, int timeout, int delay, bool stopWhenStatusOkEnable)
        {
            isStop = false;
            return comp.IsMoveStop(axes, ref isStop, timeout, delay, stopWhenStatusOkEnable);
        }
        public static bool Dispense(this TipsComp comp, ref AlarmCodeType[] codes, System.Collections.Generic.IEnumerable<string> names, float[] volumes, bool follow, bool isFollow,
            float immersionDepth, float containerArea, float[] speeds, bool isWait) => comp.Dispense(ref codes, names, volumes, follow, 0, immersionDepth, containerArea, speeds, isWait);
    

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
