// Stand-in for the maker's DriverManager.AxesComp: the motion card's axes and IO, simulated in memory.
// Axes, IO names and arm axis sets come from config/<ModelType>/Components.json.
using System;
using System.Collections.Generic;
using System.Linq;
using DriverLibrary;
using DriverLibrary.Motion;

namespace DriverManager
{
    public partial class AxesComp : global::DriverLibrary.ComponentBase
    {
        public static AxesComp CurrentInstance { get; set; }

        public List<AxisSet> AxisSets { get; set; } = new List<AxisSet>();
        public MotionCard card { get; set; } = new MotionCard();
        public float JogSpeedRatio { get; set; } = 1f;
        public bool IsSafetyOn { get; private set; }
        public bool ArmsLocked { get; private set; }
        public WorkCarrierParam WorkCarrierParam { get; set; }
        /// <summary>Name of the output that, when configured and off, means the drive power (IGBT) is cut.</summary>
        public string IgbtOutput { get; set; }
        public Dictionary<string, HXAxis> AxesComponent => Axes.ToDictionary(a => a.Name);

        public event SignalChangedEventHandler SignalChangedEvent;
        public event SignalChangedEventHandler SignalCancelEvent;

        private float Pos(string name) => FindAxis(name)?.Position ?? 0f;

        public AxisSet this[int armId] => GetAxisSet(armId);
        public AxisSet GetAxisSet(int armId) => AxisSets.FirstOrDefault(s => s.Id == armId);
        public AxisSet GetAxisByIndex(int armId) => GetAxisSet(armId);
        public AxisSet GetZAxes(int index) => GetAxisSet(index);
        public string GetArmXAxis(int armId) => GetAxisSet(armId)?.X;
        public HXAxis GetAxis(string name) => FindAxis(name);
        public HXAxis GetAxisByType(Axistype type) => Axes.FirstOrDefault(a => a.Name == type.ToString());

        public void SafetyInit(bool reset1, bool reset2) { IsSafetyOn = reset1 && reset2; }
        public void CheckBackInt() { }
        public bool IsIgbtClosed() => IgbtOutput != null && IO.TryGetValue(IgbtOutput, out bool on) && !on;
        public bool JogAxisPlus(string name) => FindAxis(name) != null;
        public void OpenArms() { ArmsLocked = false; }
        public void LockArms() { ArmsLocked = true; }
        public bool ResetAxes() { ResetAxisAlarm(); return Connected; }
        public bool ResetOverloadBit() => Connected;
        public bool ResetEMGSignalAlarm() { IsEMGStop = false; return Connected; }
        public bool SetSensorBug(string name, bool value) => SetIO(name, value);
        public string ShowErrorMessage(string key) => key;

        public bool HomeMove(params string[] names) => HomeAxes(names);
        public bool HomeMove(IEnumerable<string> names) => HomeAxes(names);
        public bool XYZHomeMove(string x, string y, string z, string p) => HomeAxes(new[] { x, y, z, p }.Where(n => !string.IsNullOrEmpty(n)));

        public bool Move(string name, float position, int speedRatio = 100, bool isAbs = true, double timeoutSeconds = 60)
            => isAbs ? MoveAxis(name, position) : MoveAxisRelative(name, position);
        public bool MoveAbsSingleSync(string name, float position, int speed, bool wait = true, int timeout = 60) => MoveAxis(name, position);
        public bool MoveRelSingleSync(string name, float distance, int speed, bool wait = true) => MoveAxisRelative(name, distance);
        public bool MoveRelative(string name, float distance, int speed, bool wait = true) => MoveAxisRelative(name, distance);
        public bool Pline(string name, float distance, int speed, bool wait) => MoveAxisRelative(name, distance);
        public bool MoveToXY(string xName, string yName, float x, float y, int speed, bool wait = true) => MoveAll(new[] { xName, yName }, new[] { x, y });
        public bool GoABS(string xName, string yName, float x, float y, int speed, bool wait = true) => MoveToXY(xName, yName, x, y, speed, wait);
        public bool MergeMoveToXYAsync(string xName, string yName, float x, float y) => MoveToXY(xName, yName, x, y, 100, false);
        public bool MoveToXYZ(string xName, string yName, string zName, float x, float y, float z, int speed, bool wait = true)
            => MoveAll(new[] { xName, yName, zName }, new[] { x, y, z });
        public bool MoveAbsTo(string a1, string a2, string a3, float p1, float p2, float p3, int speedRatio = 100, bool adsorbtionState = false)
            => MoveAll(new[] { a1, a2, a3 }, new[] { p1, p2, p3 });
        public bool SetMergeParam(string name, float a1, float a2, float a3, float a4, float a5, float a6) => FindAxis(name) != null;
        public bool SetVelocity(string name, float velocity) => FindAxis(name) != null;
        public bool MovePause(string name) => FindAxis(name) != null;
        public bool MoveResume(string name) => FindAxis(name) != null;

        /// <summary>All targets are checked first, so a rejected target moves no axis.</summary>
        private bool MoveAll(string[] names, float[] positions)
        {
            for (int i = 0; i < names.Length; i++)
                if (!CheckPosIsInRange(names[i], positions[i])) return false;
            for (int i = 0; i < names.Length; i++)
                if (!MoveAxis(names[i], positions[i])) return false;
            return true;
        }

        public void InitAxesComp(int armId, string path, Action<object> callback, bool canPing) { Initialize(); }
        public EngineMessage Executing(object param) => new EngineMessage { Type = DataType.StateReport, Message = "Executing" };
        public bool GrabFallBackZero() => HomeAxes(Axes.Where(a => a.Name == Axistype.AxisGrab.ToString()).Select(a => a.Name));
        public List<EngineMessage> AxisMovePlus(string axis, string direction, double distance)
        {
            bool ok = MoveAxisRelative(axis, (float)(direction == "-" ? -distance : distance));
            return new List<EngineMessage> { new EngineMessage { Type = ok ? DataType.StateReport : DataType.Exception, Message = axis, Source = direction } };
        }
    }
}
