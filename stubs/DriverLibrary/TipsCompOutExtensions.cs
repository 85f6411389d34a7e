// Stand-in for the maker's TipsComp/AxesComp overloads that hand values back by out, as the
// NucleicAcid_1/NucleicAcid_2/mRNA machines call them.
using DriverManager;

namespace DriverLibrary
{
    public static partial class TipsCompOutExtensions
    {
        public static bool Aspirate(this TipsComp comp, out AlarmCodeType code, string name, float volume, bool isAir, bool isWait)
        {
            code = AlarmCodeType.None;
            return comp.Aspirate(ref code, name, volume, isAir, isWait);
        }
        public static bool Dispense(this TipsComp comp, out AlarmCodeType code, string name, float volume, float speed, bool isWait)
        {
            code = AlarmCodeType.None;
            return comp.Dispense(ref code, name, volume, speed, isWait);
        }
        public static bool GetFFUAlarmStatus(this SupportsComp comp, int id, out bool alarm) { alarm = false; return comp.GetFFUAlarmStatus(id, ref alarm); }
        public static bool GetAirPressureValue(this TipsComp comp, System.Collections.Generic.IEnumerable<string> names, out float[] values) { values = null; return comp.GetAirPressureValue(names, ref values); }
        public static bool Aspirate(this TipsComp comp, out AlarmCodeType[] codes, System.Collections.Generic.IEnumerable<string> names, float[] volumes, bool follow, bool isFollow,
            float immersionDepth, float containerArea, bool isDetect, bool isWait) { codes = null; return comp.Aspirate(ref codes, names, volumes, follow, isFollow, immersionDepth, containerArea, isDetect, isWait); }
        public static bool Dispense(this TipsComp comp, out AlarmCodeType[] codes, System.Collections.Generic.IEnumerable<string> names, float[] volumes, bool follow, bool isFollow,
            float immersionDepth, float containerArea, float[] speeds, bool isWait) { codes = null; return comp.Dispense(ref codes, names, volumes, follow, isFollow, immersionDepth, containerArea, speeds, isWait); }
        public static bool Aspirate(this TipsComp comp, out AlarmCodeType[] codes, System.Collections.Generic.IEnumerable<string> names, float[] volumes, bool follow, float followSpeed,
            float followLimit, float area, bool isDetect, bool isWait) { codes = null; return comp.Aspirate(ref codes, names, volumes, isDetect, isWait); }
        public static bool Dispense(this TipsComp comp, out AlarmCodeType[] codes, System.Collections.Generic.IEnumerable<string> names, float[] volumes, bool isDetect, float followSpeed,
            float followLimit, float area, float[] blowOut, bool isWait) { codes = null; return comp.Dispense(ref codes, names, volumes, blowOut, isWait); }
        /// <summary>GetDO in its out form (the instance one hands the value back by ref).</summary>
        public static bool GetDO(this AxesComp comp, string name, out bool value, bool isRead) { value = false; return comp.GetDO(name, ref value, isRead); }
    }
}
