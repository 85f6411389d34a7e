// Stand-in for the maker's DriverManager.AxesComp: IO writes by name and the arm views of the X3.
using System.Linq;

namespace DriverManager
{
    public partial class AxesComp
    {
        public bool IO_Do(string name, bool value) => SetIO(name, value);
        /// <summary>The arm with this axis set id, or null when the config has none.</summary>
        public RobotArm Robot(int id) { var set = GetAxisSet(id); return set == null ? null : new RobotArm { Set = set }; }
        public void RobotReset() => ResetAxisAlarm();
        public bool MoveAbsSingleAsync(string name, float position, int speed) => MoveAxis(name, position);
        public void HomeAxesInit() { foreach (var a in Axes) a.IsHomed = false; }
    }
}
