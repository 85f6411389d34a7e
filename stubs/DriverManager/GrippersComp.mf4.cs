// Stand-in for the maker's DriverManager.GrippersComp (MITAFEN members): a set's gripper name and the gripping sensor.
using DriverLibrary;
using System.Collections.Generic;
using System.Threading;

namespace DriverManager
{
    public partial class GrippersComp
    {
        /// <summary>The gripper named by the motion card's axis set with that Id.</summary>
        public string GetGripperName(int setId) => AxesComp.CurrentInstance?.GetAxisSet(setId)?.Gripper;

        /// <summary>A gripper axis by its axis object: the component's own axis of that name.</summary>
        public HXAxis GetAxis(HXAxis axis) => axis == null ? null : FindAxis(axis.Name);
        /// <summary>Turns the gripper working on that axis to the angle.</summary>
        public bool Rotate(HXAxis axis, float angle, float speed) => axis != null && Rotate(GetGripperByAxisName(axis.Name)?.Name, angle, (int)speed, 0f, 60);

        /// <summary>Drives the gripper (or axis) of that name to the position.</summary>
        public bool BackZero(string name, float position, int speed, float torque, int timeout) => MoveNamed(name, position);
        /// <summary>Moves land at once, so the wait ends at once: true when the gripper's axis stands at its origin.</summary>
        public bool WaitAxisInOrigin(string name, int timeout)
        {
            HXAxis axis = FindAxis(GetGripper(name)?.AxisName ?? name);
            return Connected && axis != null && System.Math.Abs(axis.Position) <= 0.01f;
        }
        /// <summary>The axis' sensor signal: present once the axis has stopped, which it has (moves land at once).</summary>
        public bool WaitSensorSignal(string name, int timeout) => Connected && FindAxis(name) != null;

        /// <summary>The gripper units (each a named group of axes, config "GripUnits").</summary>
        public List<Gripper> GripUnits { get; set; } = new List<Gripper>();
        public object GetGripByName(string name) => GetGripper(name);
        /// <summary>Opens every gripper: each lets go of what it held.</summary>
        public bool GrabOpen()
        {
            foreach (var g in Grippers) { g.IsOpen = true; g.IsHolding = false; }
            return Connected;
        }
        /// <summary>Closes the gripper working on that axis to the position.</summary>
        public bool CloseGripperToPos(HXAxis axis, float position, int speedrate = 100, int gripspeed = 100) => axis != null && FindAxis(axis.Name) != null && MoveNamed(axis.Name, position);
        /// <summary>The gripper or axis is ready: it is known here and the component is connected.</summary>
        public bool CheckCondition(string name, int timeout) => Connected && (GetGripper(name) != null || FindAxis(name) != null);

        /// <summary>Reads the gripping sensor once: whether the hand is in the asked state (holding for true).</summary>
        public bool CheckGripperSensorInGripping(string name, bool state, ref bool inGripping, bool withWarning, CancellationToken token)
        {
            if (token.IsCancellationRequested) return false;
            return CheckObjectInHand(name, state, ref inGripping, withWarning);
        }
    }
}
