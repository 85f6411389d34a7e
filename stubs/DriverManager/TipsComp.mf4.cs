// Stand-in for the maker's DriverManager.TipsComp (MITAFEN members): tip slots (config "TipsSlots") and tip ejection.
using DriverLibrary;
using System.Collections.Generic;
using System.Linq;

namespace DriverManager
{
    public partial class TipsComp
    {
        /// <summary>The tip slots: named axis sets whose Tips name their channels.</summary>
        public List<AxisSet> TipsSlots { get; set; } = new List<AxisSet>();

        /// <summary>Ejects the tips of every channel.</summary>
        public bool EjectTip()
        {
            if (!Connected) return false;
            foreach (var tip in Tips) { tip.HasTip = false; tip.Volume = 0; }
            return true;
        }

        /// <summary>Ejects the tips of the slot's channels.</summary>
        public bool EjectTip(string slot)
        {
            AxisSet set = TipsSlots.FirstOrDefault(s => s.Name == slot);
            if (!Connected || set == null) return false;
            foreach (var tip in Tips.Where(t => set.Tips.Contains(t.Name))) { tip.HasTip = false; tip.Volume = 0; }
            return true;
        }
    }
}
