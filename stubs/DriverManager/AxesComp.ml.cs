// Stand-in for the maker's DriverManager.AxesComp: the Lite and Lite200 machines' motion and IO calls, in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using DriverLibrary;

namespace DriverManager
{
    // The Lite machine's motion calls. Every move checks that its axes exist and that the targets are
    // inside their ranges before any axis moves, then lands at once; speeds and timeouts are not used.
    public partial class AxesComp
    {
        /// <summary>The arms by 1-based position; position 0 or past the end gives null.</summary>
        public class ArmTable
        {
            private readonly List<AxisSet> sets;
            public ArmTable(List<AxisSet> sets) { this.sets = sets; }
            public AxisSet this[int position] => position >= 1 && position <= sets.Count ? sets[position - 1] : null;
        }

        /// <summary>Code of the last refused move: 0 none, 1 unknown axis, 2 target out of range.</summary>
        public int ReturnCode { get; private set; }
        public ArmTable AxisSetList => new ArmTable(AxisSets);
        public ArmTable AxesCollections => new ArmTable(AxisSets);

        private bool Checked(string[] names, float[] targets)
        {
            for (int i = 0; i < names.Length; i++)
            {
                if (FindAxis(names[i]) == null) { ReturnCode = 1; return false; }
                if (!CheckPosIsInRange(names[i], targets[i])) { ReturnCode = 2; return false; }
            }
            for (int i = 0; i < names.Length; i++) MoveAxis(names[i], targets[i]);
            ReturnCode = 0;
            return true;
        }
        private bool Rel(string name, float distance) => FindAxis(name) != null && Checked(new[] { name }, new[] { FindAxis(name).Position + distance });
        private void Must(bool ok, string what) { if (!ok) throw new InvalidOperationException("MoveFail " + what); }
        /// <summary>The Y axis paired with the named X axis (or the X paired with a named Y).</summary>
        private (string x, string y) Pair(string axisName)
        {
            var set = AxisSets.FirstOrDefault(s => s.X == axisName || s.Roles.ContainsValue(axisName)) ?? AxisSets.FirstOrDefault();
            if (set != null && axisName == set.Y) return (set.X, set.Y);
            return (axisName, set?.Y);
        }

        public bool MoveAxis(string name, float position, int speed, bool wait = true, int timeout = 60) => Checked(new[] { name }, new[] { position });
        public bool MoveAxisReturn(string name, float distance, int speed, bool wait) => Rel(name, distance);
        public bool RelativeMove(string name, float distance, int speed, bool wait) => Rel(name, distance);
        public bool MoveAxisTogether(string x, string y, float px, float py, int speed, bool wait) => Checked(new[] { x, y }, new[] { px, py });
        public bool MoveXY(string x, string y, float px, float py, int speed, bool wait) => Checked(new[] { x, y }, new[] { px, py });
        public bool MoveSync(string name, float position, int speed, MoveMode mode, bool a, bool wait, int timeout)
        {
            float from = FindAxis(name)?.Position ?? 0;
            bool ok = mode == MoveMode.ABSOLUTE ? Checked(new[] { name }, new[] { position }) : Rel(name, position);
            if (ok) TipsComp.CurrentInstance?.OnArmZMoved(name, from, FindAxis(name).Position);
            return ok;
        }
        public bool MoveSync(string x, string y, string z, float px, float py, float pz, int speed, MoveMode mode, bool a, bool wait, int timeout)
            => mode == MoveMode.ABSOLUTE ? Checked(new[] { x, y, z }, new[] { px, py, pz })
               : FindAxis(x) != null && FindAxis(y) != null && FindAxis(z) != null && Checked(new[] { x, y, z }, new[] { FindAxis(x).Position + px, FindAxis(y).Position + py, FindAxis(z).Position + pz });
        public bool SoftMove(string name, float position, int speed, bool wait, int timeout = 60) => Checked(new[] { name }, new[] { position });
        public bool SoftMove(string x, string y, string z, float px, float py, float pz, int speed, bool wait) => Checked(new[] { x, y, z }, new[] { px, py, pz });

        public void MoveToWellZAndWaitArrive(float position, float speed, string zAxis) => Must(Checked(new[] { zAxis }, new[] { position }), zAxis);
        public void MoveToZAndWaitArrive(string zAxis, float position, float speed) => Must(Checked(new[] { zAxis }, new[] { position }), zAxis);
        public void MoveToWellZBy(float distance, float speed, string zAxis) => Must(Rel(zAxis, distance), zAxis);
        /// <summary>Moves the named X axis (or Y axis) and its arm's partner; Y comes first in the arguments.</summary>
        public void MoveToXYAndWaitArrive(double y, double x, float ySpeed, float xSpeed, string axisName)
        {
            var (xName, yName) = Pair(axisName);
            Must(Checked(new[] { xName, yName }, new[] { (float)x, (float)y }), xName + "/" + yName);
        }
        public void MoveToXYZAndWaitArrive(string zAxis, double y, double x, float z, float speed, string axisName)
        {
            var (xName, yName) = Pair(axisName);
            Must(Checked(new[] { xName, yName, zAxis }, new[] { (float)x, (float)y, z }), xName + "/" + yName + "/" + zAxis);
        }

        public List<HXAxis> GetAxesBy(IEnumerable<string> names) => names.Select(FindAxis).Where(a => a != null).ToList();
        public List<HXAxis> GetAxesByMode(string mode) => Axes.Where(a => a.Mode == mode).ToList();
        public List<HXAxis> GetAxesByModeAndHomed(string mode) => Axes.Where(a => a.Mode == mode && a.IsHomed).ToList();
        public HXAxis GetAxisOrNull(string name) => FindAxis(name);

        /// <summary>Stops every axis; the buffered commands are dropped.</summary>
        public bool Interrupt(int level, bool clear, int timeout) => StopMoveAll();
        public bool IsEnabled() => Connected;
        /// <summary>Commands are not buffered here, so there is nothing to wait for.</summary>
        public void SynchronizeSleep(int milliseconds) { }
        public bool SetBOOLValue(string name, bool value) => SetIO(name, value);
        public bool SetOutPut(string name, bool value) => SetIO(name, value);
            // The Lite200 machine's motion calls (same checks as above).
        public int CurrentMoveArmID { get; set; }
        public object CurrentActionType { get; set; }
        public int SelectedArm { get; private set; }
        public int ArmPosition { get; private set; }
        public bool IsInitializeDone => Connected;
        public List<AxisSet> AxesSets => AxisSets;
        public ArmTable Arms => new ArmTable(AxisSets);
        public AxisSet GetAxisSetByIndex(int position) => new ArmTable(AxisSets)[position];
        public HXAxis FindAxisByName(string name) => FindAxis(name);
        public bool AxesMove(string name, float position, int speed, bool wait = true, int timeout = 60) => Checked(new[] { name }, new[] { position });
        public bool AxesMove(string x, string y, float px, float py, int speed, bool wait = true) => Checked(new[] { x, y }, new[] { px, py });
        public bool AxesMoveRelative(string name, float distance, int speed, bool wait = true) => Rel(name, distance);
        public bool DetSingleAxisTargetPos(string name, float position, int speed, bool wait = true, int timeout = 60) => Checked(new[] { name }, new[] { position });
        public bool DetSingleAxisRelPos(string name, float distance, int speed, bool wait = true) => Rel(name, distance);
        public bool MoveAxisRelativeAndWait(string name, float distance, int speed, bool wait = true) => Rel(name, distance);
        public bool MoveToPosValue(string name, float position, int speed, bool wait = true, int timeout = 60) => Checked(new[] { name }, new[] { position });
        public bool MoveToPosValue(string x, string y, float px, float py, int speed, bool wait = true, int timeout = 60) => Checked(new[] { x, y }, new[] { px, py });
        public bool SetMoveAxesAbsPos(string x, string y, float px, float py, int speed, bool wait = true) => Checked(new[] { x, y }, new[] { px, py });
        public void SelectArm(int position) => SelectedArm = position;
        public void SetArmPos(int position) => ArmPosition = position;
        public void LockArm(int position) { SelectedArm = position; LockArms(); }
        public void ResetAxisErrorInfo(int armId) { var set = GetAxisSet(armId); foreach (var a in Axes.Where(a => set != null && (a.Name == set.X || a.Name == set.Y || a.Name == set.Z))) a.IsAlarm = false; }
        public void ResetTipAxisErrorInfo(int position) => ResetAxisAlarm();
        public bool SetPortOutValue(string name, bool value) => SetIO(name, value);
        public bool WriteOutputBit(string name, bool value) => SetIO(name, value);
    }
}
