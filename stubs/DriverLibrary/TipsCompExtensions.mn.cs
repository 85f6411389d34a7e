// Stand-in for the maker's TipsComp/AxesComp overloads that hand codes and flags back by ref,
// as the NucleicAcid_1/NucleicAcid_2/mRNA machines call them.
using DriverManager;

namespace DriverLibrary
{
    public static partial class TipsCompExtensions
    {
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
    }
}
