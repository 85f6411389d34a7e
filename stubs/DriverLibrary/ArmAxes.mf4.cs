// Stand-in for the maker's per-arm axis view (MITAFEN members): a one-axis set taken as its axis.
using System.Linq;

namespace DriverLibrary
{
    public partial class ArmAxes
    {
        /// <summary>The set's first axis by card number (AxisIDs).</summary>
        public static explicit operator HXAxis(ArmAxes axes)
            => axes == null ? null : axes.set.Members.FirstOrDefault(a => axes.set.AxisIDs.Length > 0 && a.Id == axes.set.AxisIDs[0]);
    }
}
