// Stand-in for the maker's TipsComp overloads for one channel that hand the alarm code back by ref,
// as the NucleicAcid_1/NucleicAcid_2/mRNA machines call them.
using DriverManager;

namespace DriverLibrary
{
    public static partial class TipsCompExtensions
    {
        /// <summary>One channel drawing a volume; the code is set only on failure.</summary>
        public static bool Aspirate(this TipsComp comp, ref AlarmCodeType code, string name, float volume, bool isAir, bool isWait)
        {
            bool ok = comp.Aspirate(out string _, new[] { name }, new[] { volume }, false, isWait);
            if (!ok) code = AlarmCodeType.Warning;
            return ok;
        }
        public static bool Dispense(this TipsComp comp, ref AlarmCodeType code, string name, float volume, float speed, bool isWait)
        {
            bool ok = comp.Dispense(out string _, new[] { name }, new[] { volume }, new[] { speed }, isWait);
            if (!ok) code = AlarmCodeType.Warning;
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
    }
}
