// Stand-in for the maker's DriverManager.AxesComp: members the T200 machine calls (drive enable, arm lookup, moves).
using System.Linq;
using DriverLibrary;

namespace DriverManager
{
    public partial class AxesComp
    {
        public bool DrivesEnabled { get; private set; } = true;
        public bool EnableDrive(bool enable) { DrivesEnabled = enable; return Connected; }
        public AxisSet FindAxisSet(int armId) => GetAxisSet(armId);
        public bool AxisMove(string name, float position, int speed, bool wait, int timeout) => MoveAxis(name, position);
        public bool AxisMove(string x, string y, string z, float xPos, float yPos, float zPos, int speed, bool wait) =>
            MoveAll(new[] { x, y, z }, new[] { xPos, yPos, zPos });
        /// <summary>Switches the named output (FFU, lamps).</summary>
        public bool SetParameterValue(string name, bool value) => SetIO(name, value);
        /// <summary>The axis set of a motion id (an arm id).</summary>
        public object GetAxisItemByMotionID(int id) => GetAxisSet(id);
        public bool AbsoluteMove(string name, float position, int speed, bool wait, int timeout) => MoveAxis(name, position);
        public bool AbsoluteMove(string y, string z, float yPos, float zPos, int speed, bool wait) => MoveAll(new[] { y, z }, new[] { yPos, zPos });
        public bool SetIOOut(string name, bool value) => SetIO(name, value);
        public bool IsMoveStatus() => Axes.Any(a => a.IsRun);
        /// <summary>The names of the axes in alarm.</summary>
        public string GetAlarmInfo() => string.Join(",", Axes.Where(a => a.IsAlarm).Select(a => a.Name));
        public bool MoveLinear(string x, string y, float xPos, float yPos, int speed, bool wait) => MoveToXY(x, y, xPos, yPos, speed, wait);
    }
}
