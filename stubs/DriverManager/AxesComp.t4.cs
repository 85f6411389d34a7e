// Stand-in for the maker's DriverManager.AxesComp: the members the T400 machine (MachineT400) calls.
// Moves land at once on the simulated axes (checked against their configured range).
using System.Collections.Generic;
using System.Linq;
using DriverLibrary;

namespace DriverManager
{
    public partial class AxesComp
    {
        public string ConfigName => Name;
        public bool isinitialize => Connected;
        public List<AxisSet> Sets => AxisSets;
        /// <summary>The arms addressed from 1 (their position in the config); [0] holds no arm.</summary>
        public AxisSet[] ArmsAll => new AxisSet[] { null }.Concat(AxisSets).ToArray();
        public AxisSet[] ArmighandsAxesSets => ArmsAll;
        public AxisSet GetSet(int index) => ArmsAll.ElementAtOrDefault(index);
        public object GetAxesByID(int armId) => GetAxisSet(armId);
        public void ClearAxesErrors() => ResetAxisAlarm();
        public void OpenAllAxes() { }
        public bool SetAxesDO(string name, bool value) => SetIO(name, value);
        public bool MoveAbsNoWait(string name, float position, int speed, bool wait, int timeout) => Checked(new[] { name }, new[] { position });
        public bool MoveAbsXYNoWait(string x, string y, float px, float py, int speed, bool wait) => Checked(new[] { x, y }, new[] { px, py });
        public bool MoveAbsMultiAxis(string a1, string a2, float p1, float p2, int speed, bool wait) => Checked(new[] { a1, a2 }, new[] { p1, p2 });
        public bool MoveAbsByAxisName(string name, float position, int speed, bool wait, int timeout) => Checked(new[] { name }, new[] { position });
        public bool MoveAxisTo(string name, float position, int speed, bool wait, int timeout) => Checked(new[] { name }, new[] { position });
        public bool MoveAxesPosNoAliveCheck(string name, float position, int speed, bool wait, int timeout) => Checked(new[] { name }, new[] { position });
        public bool GoToAbsolutePosition(string name, float position, int speed, bool wait, int timeout) => Checked(new[] { name }, new[] { position });
        /// <summary>Moves the named axis (an arm is named by its head axis).</summary>
        public bool MoveAbsY(string name, float position, int speed, bool wait) => Checked(new[] { name }, new[] { position });
    }
}
