// Stand-in for the maker's DriverManager.GrippersComp (MITAFEN members): a set's gripper name and the gripping sensor.
using DriverLibrary;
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

        /// <summary>Reads the gripping sensor once: whether the hand is in the asked state (holding for true).</summary>
        public bool CheckGripperSensorInGripping(string name, bool state, ref bool inGripping, bool withWarning, CancellationToken token)
        {
            if (token.IsCancellationRequested) return false;
            return CheckObjectInHand(name, state, ref inGripping, withWarning);
        }
    }
}
