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
    }
}
