using DriverLibrary;

namespace DriverLib.Engine
{
    public partial class AxisPos
    {
        /// <summary>A target of the given axis (by its name).</summary>
        public AxisPos(HXAxis axis, float pos) : this(axis?.Name, pos) { }
    }
}
