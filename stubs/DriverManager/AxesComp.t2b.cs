// Stand-in for the maker's DriverManager.AxesComp: the moves and lookups the T200 machine calls.
using DriverLibrary;
using System.Linq;

namespace DriverManager
{
    public partial class AxesComp
    {
        public bool AbsoluteMove(string name, double position, int speed, bool wait, int timeout) => MoveAxis(name, (float)position);
        /// <summary>The multi-axis (interpolated) side of the card: the same axes.</summary>
        public AxesComp MultiAxesComp => this;
        public bool AbsoluteMove(string x, string y, string z, float px, float py, float pz, int speed, bool wait) => MoveAll(new[] { x, y, z }, new[] { px, py, pz });
        public bool LineAbsoluteMove(string x, string y, string z, float px, float py, float pz, int speed, bool wait) => MoveAll(new[] { x, y, z }, new[] { px, py, pz });
        /// <summary>The arm at a 1-based position of the arm list (null when there is none).</summary>
        public AxisSet GetAxesSetByArmIndex(int index) => AxisSetList[index];
        public bool MoveAbsoulte(string name, float position, int speed, bool wait) => MoveAxis(name, position);
        public bool MoveAbsoulte(string a1, string a2, float p1, float p2, int speed, bool wait) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool MoveAbsoulte(string a1, string a2, string a3, float p1, float p2, float p3, int speed, bool wait) => MoveAll(new[] { a1, a2, a3 }, new[] { p1, p2, p3 });
        /// <summary>Contour (merged) moves: the preparation names the major axis; each step lands at once.</summary>
        public bool ContourInterpolationPrepareStep(string name, int mode, int speed, float acc, int dec, float t1, float t2) => Has(name);
        public bool ContourInterpolationMove(string xName, string yName, float x, float y) => MoveAll(new[] { xName, yName }, new[] { x, y });
        public bool SetMove(string name, int speed) => Has(name);
        /// <summary>An arm by its name (for example Arm1Tips).</summary>
        public AxisSet AxisSet(string name) => AxisSets.FirstOrDefault(s => s.name == name);
        public bool AbsMov(string name, float position, int speed, bool wait, int timeout) => MoveAxis(name, position);
        public bool AbsMov(string a1, string a2, float p1, float p2, int speed, bool wait) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool RelMov(string name, float distance, int speed, bool wait) => MoveAxisRelative(name, distance);
        public AxisSet GetArm(int index) => AxisSetList[index];
        public bool MoveAbsZ(string name, float position, int speed, bool wait) => MoveAxis(name, position);
        public bool MoveAbsA(string name, float position, int speed, bool wait) => MoveAxis(name, position);
        public bool MoveRelSync(System.Collections.Generic.List<string> names, System.Collections.Generic.List<float> distances, int speed)
            => names.Count == distances.Count && MoveAll(names.ToArray(), names.Select((n, i) => (FindAxis(n)?.Position ?? 0f) + distances[i]).ToArray());
        /// <summary>Absolute moves of several axes; answers (code, done): 0 when done.</summary>
        public (int, bool) MoveMultiAbs(System.Collections.Generic.List<(string axisName, float value)> targets, int speed)
        {
            bool done = MoveAll(targets.Select(t => t.axisName).ToArray(), targets.Select(t => t.value).ToArray());
            return (done ? 0 : ReturnCode, done);
        }
    }
}
