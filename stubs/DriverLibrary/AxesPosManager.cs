// Stand-in for the maker's AxesPosManager: the current position of every axis of the axes card.
using System.Collections.Generic;
using System.Linq;

namespace DriverLibrary
{
    public static partial class AxesPosManager
    {
        public static List<AxesPosItem> Current =>
            (DriverManager.AxesComp.CurrentInstance?.Axes ?? new List<HXAxis>()).Select(a => new AxesPosItem { AxisName = a.Name, AxisPos = a.Position }).ToList();
    }
}
