// Stand-in for the maker's DriverManager.AxesComp: the arm's axis set and the move-stopped wait (X9 jobs).
using System.Linq;

namespace DriverManager
{
    public partial class AxesComp
    {
        public global::DriverLibrary.AxisSet GetSC(int armId) => GetAxisSet(armId);
        /// <summary>Moves land at once: true when none of the axes is still running; isAlarm when one is in alarm.</summary>
        public bool IsMoveStop(global::DriverLibrary.HXAxis[] axes, out bool isAlarm, int millSecond)
        {
            isAlarm = axes.Any(a => a == null || a.IsAlarm);
            return axes.All(a => a != null && !a.IsRun);
        }
        public object FetchDevice(string name) => FindAxis(name);
        public global::DriverLibrary.AxisSet ArmXYAxisSetInfo(int armId) => GetAxisSet(armId);
        public object AxesSet(int armId) => GetAxisSet(armId);
        public bool MoveAbsZ(string name, float position, int speed, bool wait, int timeout) => MoveAxis(name, position);
        public object GetAxisReal(string name) => FindAxis(name);
    }
}
