// Stand-in for the maker's DriverManager.AxesComp: IO writes by name and the arm views of the X3.
using System.Linq;

namespace DriverManager
{
    public partial class AxesComp
    {
        public bool IO_Do(string name, bool value) => SetIO(name, value);
        /// <summary>The arm with this axis set id, or null when the config has none.</summary>
        public RobotArm Robot(int id) { var set = GetAxisSet(id); return set == null ? null : new RobotArm { Set = set }; }
        public void RobotReset() => ResetAxisAlarm();
        public bool MoveAbsSingleAsync(string name, float position, int speed) => MoveAxis(name, position);
        public bool MoveAbsSCurve(string name, float position, int speed, bool wait, int timeout) => MoveAll(new[] { name }, new[] { position });
        public bool MoveAbsSCurve(string name1, string name2, float position1, float position2, int speed, bool wait) => MoveAll(new[] { name1, name2 }, new[] { position1, position2 });
        public bool ResetAxisZ(string name, float position, int speed, bool wait, int timeout) => MoveAll(new[] { name }, new[] { position });
        public bool MoveAbsAxis(string name, float position, int speed, bool wait, int timeout) => MoveAll(new[] { name }, new[] { position });
        public bool MoveAbsAxis(string name1, string name2, float position1, float position2, int speed, bool wait) => MoveAll(new[] { name1, name2 }, new[] { position1, position2 });
        public void HomeAxesInit() { foreach (var a in Axes) a.IsHomed = false; }
        public void ReleaseHomeMove() { }
        /// <summary>Switches a named output (FFU, floodlight).</summary>
        public bool SetEnabled(string output, bool on) => SetIO(output, on);
        public bool IoWrite(string output, bool on) => SetIO(output, on);
        /// <summary>The arm whose axes the following moves address.</summary>
        public int CurrentArmId { get; private set; } = 1;
        public void SwitchAxisSet(int armId) { CurrentArmId = armId; }
        /// <summary>The axis set with this id, as the card reports it.</summary>
        public object GetInfo(int id) => GetAxisSet(id);
        /// <summary>Clears the axes' homed state before a homing run.</summary>
        public void Init() { foreach (var a in Axes) a.IsHomed = false; }
        public Terminal terminal => new Terminal(this);
        /// <summary>Switches the sterilizing lamp output (IO "Sterilize" in config).</summary>
        public bool SetSterilize(bool on) => SetIO("Sterilize", on);
    }
}
