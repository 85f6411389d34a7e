// Stand-in for the maker's DriverManager.AxesComp: the move calls of the base machine's tip and liquid
// jobs. Absolute moves check every target against the axis range before any axis moves; relative moves
// go from the axis's position.
using System.Linq;
using System.Threading;
using DriverLibrary;

namespace DriverManager
{
    public partial class AxesComp
    {
        public System.Collections.Generic.List<AxisSet> ArmSets => AxisSets;
        /// <summary>The first arm's channels (the arm the single-head jobs drive).</summary>
        public string[] Tips => AxisSets.FirstOrDefault()?.Tips ?? new string[0];
        public string[] AxisChoiceChannelS => AxisSets.FirstOrDefault()?.AxisChoiceChannelS ?? new string[0];
        public string[] AxisChoiceChannelU => AxisSets.FirstOrDefault()?.AxisChoiceChannelU ?? new string[0];

        public AxisSet GetAxisSetBySN(int armId) => GetAxisSet(armId);
        public AxisSet GetAxisSetById(int armId) => GetAxisSet(armId);
        public HXAxis GetAxisById(string name) => FindAxis(name);

        public bool MoveAbs(string name, float position, int speed, bool wait, int runningTimeout) => MoveAll(new[] { name }, new[] { position });
        public bool AxisPosMove(string name, float position, int speed, bool wait, int timeout) => MoveAll(new[] { name }, new[] { position });
        public bool MoveAxisAbs(string name, float position, int speed, bool wait, int timeout) => MoveAll(new[] { name }, new[] { position });
        public bool SinglyCoordinateMove(string name, float position, int speed, bool wait) => MoveAll(new[] { name }, new[] { position });

        public bool AxisXYMove(string x, string y, float px, float py, int speed, bool wait) => MoveAll(new[] { x, y }, new[] { px, py });
        public bool MoveAxisAbsXY(string x, string y, float px, float py, int speed, bool wait) => MoveAll(new[] { x, y }, new[] { px, py });
        public bool MoveAbsSXY(string x, string y, float px, float py, int speed, bool wait) => MoveAll(new[] { x, y }, new[] { px, py });
        public bool MoveAbsParallel(string x, string y, float px, float py, int speed, bool wait) => MoveAll(new[] { x, y }, new[] { px, py });
        public bool MoveAbsChanMultiSync(string x, string y, float px, float py, int speed, bool wait) => MoveAll(new[] { x, y }, new[] { px, py });
        public bool MoveZsynMove(string x, string y, float px, float py, int speed) => MoveAll(new[] { x, y }, new[] { px, py });
        public bool ImmediateMovexyz(string x, string y, float px, float py, int speed) => MoveAll(new[] { x, y }, new[] { px, py });

        public bool OneStepAction(string name, float distance, int speed, bool wait) => MoveAxisRelative(name, distance);
        public bool MoveDelta(string name, float distance, int speed, bool wait) => MoveAxisRelative(name, distance);
        public bool MoveAxisRel(string name, float distance, float speed, bool wait) => MoveAxisRelative(name, distance);
        public bool MoveRelativeSingleSync(string name, float distance, int speed, bool wait) => MoveAxisRelative(name, distance);

        /// <summary>
        /// Tip-seat search: each channel Z goes down through the two approach levels to its seat and then
        /// back to its stop height, the arm standing at X/Y. Every level is range-checked first.
        /// </summary>
        public bool MoveASynmoveSync(string x, string y, string[] zs, float[] approach, float[] approach2, float[] seat, float[] stop, int[] speeds, Point3D[] offsets)
        {
            foreach (float[] level in new[] { approach, approach2, seat, stop })
                for (int i = 0; i < zs.Length; i++)
                    if (i >= level.Length || !CheckPosIsInRange(zs[i], level[i])) return false;
            return FindAxis(x) != null && FindAxis(y) != null && MoveAll(zs, seat) && MoveAll(zs, stop);
        }

        /// <summary>Switches a channel's gripper output; the output must be listed in the card's IO.</summary>
        public bool GripABDeviceIoCtrlS(string channel, string output, bool on, CancellationToken token)
            => !token.IsCancellationRequested && SetIO(output, on);

        /// <summary>Where channel <paramref name="channel"/> stands when channel 1 is at <paramref name="point"/>, channels <paramref name="gap"/> apart on Y.</summary>
        public Point3D GetCorrectedChannelPos(int channel, Point3D point, float gap) => new Point3D(point.X, point.Y + (channel - 1) * gap, point.Z, point.R);
    }
}
