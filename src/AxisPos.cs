/*
 * Pairs an axis name with a float position; the constructor sets both, and both stay settable
 * afterwards.
 */
using System.Runtime.CompilerServices;

namespace DriverLib.Engine
{
    public partial class AxisPos
    {
        public string AxisName { get; set; }
        public float Pos { get; set; }
        public AxisPos(string axisName, float pos)
        {
            AxisName = axisName;
            Pos = pos;
        }
    }
}
