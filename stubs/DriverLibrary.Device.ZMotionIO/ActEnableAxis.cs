// Stand-in for the maker's DriverLibrary.Device.ZMotionIO.ActEnableAxis: enables the axes of a component named
// by a bit mask (bit n, in the lower or the upper 32 bits, is the axis whose id ends in n).
using System.Linq;

namespace DriverLibrary.Device.ZMotionIO
{
    public partial class ActEnableAxis : ActionBase
    {
        public long Mask { get; }
        private readonly ComponentBase comp;
        public ActEnableAxis(long mask, ComponentBase comp) { Mask = mask; this.comp = comp; }

        public override ErrCode Execute()
        {
            if (comp == null || !comp.Connected) return ErrCode.NotConnected;
            long bits = (Mask & 0xFFFFFFFFL) | (Mask >> 32);
            for (int n = 0; n < 32; n++)
                if ((bits & (1L << n)) != 0 && !comp.Axes.Any(a => System.Math.Abs(a.AxisId % 10) == n))
                    return ErrCode.AxisNotFound;
            return ErrCode.Success;
        }
    }
}
