// Stand-in for the maker's DriverManager.GrippersComp: the grippers (open/closed/holding) and their axes,
// simulated in memory from config/<ModelType>/Components.json.
using System.Collections.Generic;
using System.Linq;
using DriverLibrary;

namespace DriverManager
{
    public partial class GrippersComp : global::DriverLibrary.ComponentBase
    {
        public static GrippersComp CurrentInstance { get; set; }

        public List<HXGripper> Grippers { get; set; } = new List<HXGripper>();
        public HXGripper gripper => Grippers.FirstOrDefault() ?? (Grippers.Count == 0 ? AddDefault() : null);
        public HXGripper Gripper => gripper;
        public bool PneumaticOn { get; private set; } = true;

        private HXGripper AddDefault() { var g = new HXGripper { Name = Name }; Grippers.Add(g); return g; }

        public List<HXGripper> GetList() => Grippers;
        public HXGripper GetGripper(int index) => index >= 1 && index <= Grippers.Count ? Grippers[index - 1] : null;
        public HXGripper GetGripper(string name) => Grippers.FirstOrDefault(g => g.Name == name || g.AxisName == name);
        public HXGripper GetGripperByType(string type) => GetGripper(type);
        public HXGripper GetGripperByAxisName(string axisName) => Grippers.FirstOrDefault(g => g.AxisName == axisName);
        public object GetAxis(string name) => (object)GetGripper(name) ?? FindAxis(name);

        /// <summary>Closes to position; a gripper closed above its empty position holds something.</summary>
        public bool Grip(string name, float position, int speed, float torque, int timeout)
        {
            var g = GetGripper(name);
            if (g == null || !Connected || IsEMGStop) return false;
            if (g.AxisName != null && !MoveAxis(g.AxisName, position)) return false;
            g.Position = position;
            g.IsOpen = false;
            g.IsHolding = position > g.MoveRange[0];
            return true;
        }
        public bool MoveGripper(string name, float position, int speed, int acc, int timeout) => MoveJaw(GetGripper(name), position);
        public bool Move(string name, float position, int speedRatio = 100, float index = 0, double timeoutSeconds = 60)
            => GetGripper(name) != null ? MoveGripper(name, position, speedRatio, 0, (int)timeoutSeconds) : MoveAxis(name, position);
        public bool CurAxePtp(string name, float position, decimal speed, float torque, int timeout) => Move(name, position);
        public bool WaitStop(string name, float position, int speed, float torque, float timeout) => Move(name, position);
        public bool AbsoluteHubMove(string name, float position, int speed, int acc, int timeout)
        {
            var g = GetGripper(name);
            return g != null && MoveAxis(g.ZAxisName, position);
        }
        public bool MoveRotate(int index, float angle, int speed, float torque, int timeout)
        {
            var g = GetGripper(index);
            if (g == null || !Connected) return false;
            if (FindAxis(g.Name) != null && !MoveAxis(g.Name, angle)) return false;
            g.Angle = angle;
            return true;
        }
        public bool Rotate(string name, float angle, int speed, float torque, int timeout)
        {
            var g = GetGripper(name);
            if (g == null || !Connected) return false;
            g.Angle = angle;
            return true;
        }

        /// <summary>Home opens the gripper and drops what it held.</summary>
        public bool HomeGripper(string name, int timeout)
        {
            var g = GetGripper(name);
            if (g == null || !Connected || IsEMGStop) return false;
            if (g.AxisName != null && FindAxis(g.AxisName) != null) FindAxis(g.AxisName).Home();
            g.Position = 0; g.Angle = 0; g.IsOpen = true; g.IsHolding = false;
            return true;
        }
        public bool HomeGrip(string name, int timeout) => HomeGripper(name, timeout);
        public bool HomeMove(string name, int timeout) => GetGripper(name) != null ? HomeGripper(name, timeout) : HomeAxes(new[] { name });
        public bool GoHome(string name, int timeout) => HomeMove(name, timeout);
        public bool RunHome(string name, int timeout) => HomeMove(name, timeout);
        public bool GripperResetAll() { foreach (var g in Grippers) g.IsRotateInHoming = false; return Connected; }
        public void TurnOffPneumaticControls() { PneumaticOn = false; }
        public bool CheckObjectInHand(string name, bool state, ref bool inHand, bool isDetectGripperPE2 = false)
        {
            var g = GetGripper(name);
            if (g == null || !Connected) return false;
            // inHand tells whether the hand is in the asked state (holding for true, empty for false).
            inHand = g.IsHolding == state;
            return true;
        }
    }
}
