// Stand-in for the maker's DriverManager.TipsComp: the calls the mRNA machine makes, in memory.
using System.Linq;

namespace DriverManager
{
    public partial class TipsComp
    {
        /// <summary>Offsets are not simulated: nothing to reset.</summary>
        public void ResetOffset() { }
        public bool HomeZ(string name) => HomeAxes(new[] { name });
        /// <summary>Homes every channel's Z axis (config TipZAxisNames).</summary>
        public bool HomeZ() => HomeAxes(TipZAxisNames);
        /// <summary>Drives every channel's Z axis to one position; all targets are checked first.</summary>
        public bool MoveZOne(float position, float[] speeds, int speedRatio)
        {
            if (TipZAxisNames.Any(n => !CheckPosIsInRange(n, position))) return false;
            return TipZAxisNames.All(n => MoveAxis(n, position));
        }
        /// <summary>Moves the channels' Y axes: the first to y, the others by the spacings.</summary>
        public bool MoveTip(float y, float[] spacings, int speed) => MoveAbsY(y, spacings, speed);
        public object GetCompItem(string name) => GetTip(name);
        /// <summary>Moves the channels' Y axes: the first to y, the others by the spacings.</summary>
        public bool MoveAbsXY(float y, float[] spacings, int speed) => MoveAbsY(y, spacings, speed);
        public global::DriverLibrary.Point3D CalcTipPoint(int channel, global::DriverLibrary.Point3D first, float[] spacings, bool reverse) => GetTipPoint(channel, first, spacings, reverse);
    }
}
