// Stand-in for the maker's DriverLibrary.HXGripper: the tip-head gripper of an arm (its axes through the
// arm's axis set, its yield positions from config) and its command channel (write, start, response).
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DriverLibrary
{
    public partial class HXGripper
    {
        /// <summary>The arm (axis set id) the gripper works with (config).</summary>
        public int AxisSetId { get; set; }
        public float YieldAxisGrabPositiontoPos { get; set; }
        public float YieldAxisGrabFBtoPos { get; set; }
        public float YieldAxisGrabUDtoPos { get; set; }
        public float YieldAxisZtoPos { get; set; }
        public HXCamera Camera { get; set; } = new HXCamera();

        [JsonIgnore] public Dictionary<string, object> machineAdapter => new Dictionary<string, object>
        {
            [GlobalAxisName.DefaultAxisSet] = DriverManager.AxesComp.CurrentInstance?.GetAxisSet(AxisSetId)
        };
        private AxisSet Arm => DriverManager.AxesComp.CurrentInstance?.GetAxisSet(AxisSetId);
        [JsonIgnore] public HXAxis Axis_Y => Arm?.GetAxis(Arm.Y);
        [JsonIgnore] public HXAxis Axis_Z => Arm?.GetAxis(Arm.Z);
        [JsonIgnore] public HXAxis Axis_Grab => Arm?.GetAxis(Arm.AxisGrab);
        [JsonIgnore] public HXAxis Axis_GrabFB => Arm?.GetAxis(Arm.AxisGrabFB);
        [JsonIgnore] public HXAxis Axis_GrabUD => Arm?.GetAxis(Arm.AxisGrabUD);
        [JsonIgnore] public HXAxis Axis_Rotate => Arm?.GetAxis(Arm.AxisGrabRotate);

        // The command channel: a written action runs when started; the response answers the last start.
        [JsonIgnore] public bool ReadWritePoint { get; private set; }
        [JsonIgnore] public float[] WrittenAction { get; private set; }
        [JsonIgnore] public bool CommandWritten { get; private set; }
        private bool started;
        public void SetGripperReadWritePoint(bool value) => ReadWritePoint = value;
        public void SetGripperAction(bool grip, float volTeGrip, float grabTime, float a, float b, float c, float d, float e, float f,
            float force1, float force2, float force3, float force4)
            => WrittenAction = new[] { grip ? 1f : 0f, volTeGrip, grabTime, a, b, c, d, e, f, force1, force2, force3, force4 };
        public void WriteGripperType2DefaultCmd() => CommandWritten = false;
        public GripperWriteResult WriteGripperType2()
        {
            CommandWritten = WrittenAction != null && !ReadWritePoint;
            return new GripperWriteResult { Done = CommandWritten };
        }
        public void Start() => started = true;
        public (bool, int, string) GripResponse()
        {
            bool done = started;
            started = false;
            return done ? (true, 0, "done") : (false, -1, "not started");
        }
    }
}
