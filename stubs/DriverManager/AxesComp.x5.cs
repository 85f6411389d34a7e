// Stand-in for the maker's DriverManager.AxesComp: its tree of axis views (X5 jobs): element 0 is the card's root, which carries no arm, then one view per configured arm.
using System.Collections.Generic;
using System.Linq;

namespace DriverManager
{
    public partial class AxesComp
    {
        public List<global::DriverLibrary.ArmAxes> RootArray
            => new global::DriverLibrary.ArmAxes[] { null }.Concat(AxisSets.Select(s => new global::DriverLibrary.ArmAxes(s))).ToList();
    }
}

namespace DriverManager
{
    public partial class AxesComp
    {
        public bool MoveAbsEx(string name, float position, int speed, bool wait, int timeout) => MoveAbs(name, position, speed, wait, timeout);
    }
}

namespace DriverManager
{
    public partial class AxesComp
    {
        public object FindChannel(string name) => FindAxis(name);
    }
}

namespace DriverManager
{
    public partial class AxesComp
    {
        public bool MoveAbsOne(string name, float position, int speed, bool wait, int timeout) => MoveAbs(name, position, speed, wait, timeout);
    }
}

namespace DriverManager
{
    public partial class AxesComp
    {
        public bool xyMoveAbs(string x, string y, float px, float py, int speed, bool wait) => MoveAbsXY(x, y, px, py, speed, wait);
        public object GetItem(string name) => FindAxis(name);
        /// <summary>The arm's axis set by its id.</summary>
        public object GetItemByIndex(int index) => GetAxisSet(index);
    }
}

namespace DriverManager
{
    public partial class AxesComp
    {
        public global::DriverLibrary.AxisSet GetAxisSetByArmId(int armId) => GetAxisSet(armId);
    }
}

namespace DriverManager
{
    public partial class AxesComp
    {
        public global::DriverLibrary.AxisSet GetItem(int armId) => GetAxisSet(armId);
        public global::DriverLibrary.HXAxis FirstAxis(string name) => FindAxis(name);
        /// <summary>Moves when every target is inside its axis' range; false otherwise.</summary>
        public bool TryMoveAbsZ(string name, float position, int speed, bool wait, int timeout) => MoveAbs(name, position, speed, wait, timeout);
        public bool TryMoveAbsXYZ(string x, string y, float px, float py, int speed, bool wait) => MoveAbsXY(x, y, px, py, speed, wait);
        /// <summary>Watches the grippers' air pressure until the token ends; the pressure is not simulated.</summary>
        public void CheckAxisGrippersAirPressure(System.Threading.CancellationToken token, string message) => token.WaitHandle.WaitOne();
    }
}

namespace DriverManager
{
    public partial class AxesComp
    {
        public global::DriverLibrary.AxisSet GetValue(int armId) => GetAxisSet(armId);
        public object GetValue(string name) => FindAxis(name);
        public bool MoveAbsZxy(string x, string x2, float px, float px2, int speed, bool wait) => MoveAbsXY(x, x2, px, px2, speed, wait);
    }
}

namespace DriverManager
{
    public partial class AxesComp
    {
        public global::DriverLibrary.HXAxis GetHXAxis(string name) => FindAxis(name);
        public bool Move2D(string x, string y, float px, float py, int speed, bool wait) => MoveAbsXY(x, y, px, py, speed, wait);
    }
}
