// Stand-in for the maker's DriverLibrary.HXGripper: a gripper kept in memory (open/closed/holding) with
// its configured positions.
namespace DriverLibrary
{
    public partial class HXGripper
    {
        public string Name { get; set; }
        public string AxisName { get; set; }
        public string ZAxisName { get; set; }
        public bool IsOpen { get; set; } = true;
        public bool IsHolding { get; set; }
        public float Position { get; set; }
        public float Angle { get; set; }
        public float SafeHeight { get; set; }
        public float WaitPos { get; set; }
        public float LimitPos { get; set; }
        public float[] MoveRange { get; set; } = new float[] { 0, 0 };
        public float YieldStartAxisxPos { get; set; }
        public float YieldAxisYMovetoPos { get; set; }
        public float YieldAxisGrabRotatetoPos { get; set; }
        public bool IsRotateInHoming { get; set; }
        /// <summary>The gripper's drive is enabled (always so for the simulated gripper).</summary>
        public bool IsControlEnable { get; set; } = true;
        public static int InstallDirection { get; set; } = 1;

        public event AlarmEventHandler AlarmEvent;
        public event AlarmEventHandler AlarmCanceleEvent;

        public float GetPosition() => Position;
        public float GetWaitPos() => WaitPos;
        public float GetLimitPos() => LimitPos;
    }
}
