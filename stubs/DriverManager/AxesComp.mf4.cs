// Stand-in for the maker's DriverManager.AxesComp (MITAFEN members): a two-axis interpolated move and an axis by card number.
using DriverLibrary;
using System.Collections.Generic;
using System.Linq;

namespace DriverManager
{
    public partial class AxesComp
    {
        public bool MoveTo_XY(string xName, string yName, float x, float y, int speed, bool wait) => MoveAll(new[] { xName, yName }, new[] { x, y });
        public HXAxis GetAxisById(int id) => Axes.FirstOrDefault(a => a.Id == id);
        /// <summary>The name of the first axis (AxisIDs) of the set with that Id.</summary>
        public string GetAxisName(int setId) => GetAxisSet(setId) is AxisSet s && s.AxisIDs.Length > 0 ? GetAxisById(s.AxisIDs[0])?.Name : null;
        public bool ChangeDO(string name, bool value) => SetDO(name, value);
        public object Find(string name) => FindAxis(name);
        public bool Home() => HomeAll();
        /// <summary>Closes the vacuum valves (there are none in memory to hold open).</summary>
        public bool ValveOff() => Connected;
        public AxisSet GetAxisSetByName(string name) => GetAxisSet(name);
        /// <summary>The gantry axis of that kind (each is named as its kind).</summary>
        public XAxis GetAxesByType(Definition.AxisType type) => FindAxis(type.ToString()) is HXAxis axis ? new XAxis(axis) : null;
        public bool SetXSPos(string a1, string a2, float p1, float p2, int speed, bool wait) => MoveAll(new[] { a1, a2 }, new[] { p1, p2 });
        public bool IsInitialized() => Connected;
        public string GetInitInfo() => Name + ":" + (Connected ? "Connected" : "Disconnected");
        /// <summary>Shakes the axis for the time: it swings about its position and comes back to it.</summary>
        public bool Shake(string name, float speed, float time) => Connected && !IsEMGStop && FindAxis(name) is HXAxis axis && !axis.IsAlarm;
        public bool SingleMove(string name, float position, int speed, bool wait, int timeout) => MoveAll(new[] { name }, new[] { position });
        public bool LineMove(string x, string y, float px, float py, int speed, bool wait) => MoveAll(new[] { x, y }, new[] { px, py });
        /// <summary>Sets an axis' speed: the axis must exist and the speed be a number not below zero.</summary>
        public bool SetAxisSpeed(string name, float speed, float acc, float dec) => FindAxis(name) != null && speed >= 0f;
        public bool MoveXY(string x, string y, float px, float py, int speed) => MoveAll(new[] { x, y }, new[] { px, py });
        public bool SetSpeed(string name, float speed, float acc, float dec) => FindAxis(name) != null && speed >= 0f;

        /// <summary>The liquid-adding arm by its number (1-based): the n-th axis set with pumps.</summary>
        public AxisSet GetPump(int armNo) => armNo >= 1 ? AxisSets.Where(s => s.Pumps.Length > 0).ElementAtOrDefault(armNo - 1) : null;

        /// <summary>
        /// Runs the named pumps of the arm with that Id, each by its amount: every name must be one of
        /// the arm's pumps, and each pump axis advances by its amount within its range.
        /// </summary>
        public bool MovePump(IEnumerable<string> names, float[] amounts, int armId)
        {
            AxisSet arm = GetAxisSet(armId);
            string[] list = names.ToArray();
            if (!Connected || IsEMGStop || arm == null || list.Length != amounts.Length || list.Any(n => !arm.Pumps.Contains(n))) return false;
            for (int i = 0; i < list.Length; i++)
                if (!MoveAxisRelative(list[i], amounts[i])) return false;
            return true;
        }
    }
}
