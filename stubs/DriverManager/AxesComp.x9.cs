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
        public object GetComponent(int armId) => GetAxisSet(armId);
        public bool MoveAbsToWantedPosition(string name, float position, int speed, bool wait, int timeout) => MoveAxis(name, position);
        /// <summary>Two axes (Z, Y) to their targets; neither moves when one target is out of range.</summary>
        public bool MoveAbsToTarget(string z, string y, float zPos, float yPos, int speed, bool wait)
            => CheckPosIsInRange(z, zPos) && CheckPosIsInRange(y, yPos) && MoveAxis(z, zPos) && MoveAxis(y, yPos);
        /// <summary>Each axis to its target (a missing target is 0); stops when the token is cancelled.</summary>
        public bool MoveAbsAll(float[] positions, System.Collections.Generic.IEnumerable<global::DriverLibrary.HXAxis> axes, System.Threading.CancellationToken movingInterruptSignal = default)
        {
            int i = 0;
            foreach (var a in axes)
            {
                if (movingInterruptSignal.IsCancellationRequested || !MoveAxis(a.Name, i < positions.Length ? positions[i] : 0f)) return false;
                i++;
            }
            return true;
        }
    }
}
