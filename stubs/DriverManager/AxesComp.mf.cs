// Stand-in for the maker's DriverManager.AxesComp: the move calls the MITAFEN jobs make.
using System.Linq;

namespace DriverManager
{
    public partial class AxesComp
    {
        public bool CombZMove(string name, float position, int speed, bool wait, int timeout) => MoveAxis(name, position);
        public bool CombAxisMove(string a1, string a2, string a3, float p1, float p2, float p3, int speed, bool wait) => MoveAll(new[] { a1, a2, a3 }, new[] { p1, p2, p3 });
        /// <summary>True when every named input reads the given state.</summary>
        public bool ResponseSG(string[] names, bool state) => names.All(n => GetIO(n, out bool v) && v == state);
        /// <summary>Writes a digital output: any value other than 0 switches it on.</summary>
        public bool DO(string name, int value, bool wait) => SetIO(name, value != 0);
        public bool MoveAxisAbsoluteDecelerate(string name, float position, int speed, bool wait, int timeout) => MoveAxis(name, position);
        public bool SliderYMoveToAbsoluteLocation(string slider, string y, float ps, float py, int speed, bool wait) => MoveAll(new[] { slider, y }, new[] { ps, py });
        public bool RMove(string name, float distance, int timeout, bool wait) => MoveAxisRelative(name, distance);
        public bool axisMoveRelative(string name, float distance, int speed, bool wait) => MoveAxisRelative(name, distance);
        public bool SetVelocity(string name, float speed, float acceleration, float deceleration) => FindAxis(name) != null;
        public bool MoveToXYAsync(string xName, string yName, float x, float y, int timeout) => MoveToXY(xName, yName, x, y, 100, false);
        /// <summary>Shakes the shaker axis in place for the given time: it must exist and not be in alarm.</summary>
        public bool MoveShaker2(string name, float speed, float duration) => FindAxis(name) is var a && a != null && !a.IsAlarm && Connected;
        // Aspirate/Dispense moves: an absolute single-axis move, a relative one, and X/Y together.
        public bool MoveSRelatively(string name, float position, int speed, bool wait, int timeout) => MoveAxis(name, position);
        public bool MoveRelatively(string name, float distance, int speed, bool wait) => MoveAxisRelative(name, distance);
        public bool MoveXOZAxis(string xName, string yName, float x, float y, int speed, bool wait) => MoveToXY(xName, yName, x, y, speed, wait);
    }
}
