// Stand-in for the maker's DriverManager.AxesComp: the motion-card calls the mRNA machine makes, in memory.
using System.Linq;
using DriverLibrary;

namespace DriverManager
{
    public partial class AxesComp
    {
        public bool Enable => Connected;
        /// <summary>Writes a line to the card's log.</summary>
        public void Log(string message) => System.Diagnostics.Trace.WriteLine(message);
        public bool IsConnect => Connected;
        /// <summary>Writes a named output; fails for a name the config does not list.</summary>
        public bool WriteIOBit(string name, bool value) => SetIO(name, value);
        public bool SetDigitalValue(string name, bool value) => SetIO(name, value);
        /// <summary>Starts an absolute move of one axis (it lands at once).</summary>
        public bool AbsMove(string name, float position, int speed) => MoveAxis(name, position);
        public AxisSet GetAxes(int armId) => GetAxisSet(armId);
        public bool Stop() => StopMoveAll();
        /// <summary>Offsets are not simulated: nothing to reset.</summary>
        public void ResetOffset() { }
        public void ClearAbortFlag() { }
        public bool MoveOne(string name, float position, int speedRatio, bool wait = true, int timeout = 60) => MoveAxis(name, position);
        public bool MoveTwo(string name1, string name2, float position1, float position2, int speedRatio, bool wait = true)
            => MoveToXY(name1, name2, position1, position2, speedRatio, wait);
        /// <summary>Moves land at once: the axis has stopped; a position outside its range marks a position error.</summary>
        public bool IsMoveStopOne(string name, ref bool isPositionError, int timeout, int delay, bool check)
        {
            var axis = FindAxis(name);
            if (axis == null) return false;
            isPositionError = axis.Position < axis.MinPos || axis.Position > axis.MaxPos;
            return true;
        }
        public object GetCompItem(string name) => FindAxis(name);
        public object GetCompItem(int armId) => GetAxisSet(armId);
        public bool SimpleMove(string name, float position, int speed, bool wait, int timeout) => MoveAxis(name, position);
        public bool MoveXYZ(string xName, string yName, float x, float y, int speed, bool wait) => MoveToXY(xName, yName, x, y, speed, wait);
    }
}
