// Stand-in for the maker's DriverLibrary.HXGripper: the gripper positions the tip and liquid jobs read
// (config/<ModelType>/). The X beyond which a pipetting move must first put the gripper aside is one
// setting (SafePosX) read under each name the jobs use.
using Newtonsoft.Json;

namespace DriverLibrary
{
    public partial class HXGripper
    {
        public float SafePosX { get; set; }
        [JsonIgnore] public float AvoidBoundaryX => SafePosX;
        [JsonIgnore] public float holderGripperPos => SafePosX;
        [JsonIgnore] public float InstallHomePos => SafePosX;
        [JsonIgnore] public float GripperTipShakeMinHeight => SafePosX;
        [JsonIgnore] public float StrokeFull => SafePosX;

        /// <summary>Axis names of the gripper's X, W (height) and G (jaw) drives.</summary>
        public string XName { get; set; }
        public string WName { get; set; }
        [JsonIgnore] public string GName => AxisName;

        /// <summary>Gripper X, Z and jaw positions while it is put aside.</summary>
        public float AvoidPositionX { get; set; }
        public float SafeZ { get; set; }
        public float AvoidGripperPosition { get; set; }
        [JsonIgnore] public float holderGripperTipPos => AvoidPositionX;
        public float CurrentSafePosZ { get; set; }
        public float AvoidAxisPosition { get; set; }
        [JsonIgnore] public float holderGripperOpenMaxPos => AvoidGripperPosition;
        [JsonIgnore] public float DefaultOpened => AvoidGripperPosition;

        public float YSafePosZ { get; set; }
        public float SafeRotate { get; set; }
        public float ParkY { get; set; }
        public float ParkRotate { get; set; }
        public float HomePos { get; set; }
        public float HomeDistance { get; set; }
        public float GripperHomePos { get; set; }
        public float GripperTipAngle { get; set; }
        public float GripperTipMinAngle { get; set; }
        public float GripperThickness { get; set; }
        public float BoardSize { get; set; }
        /// <summary>End position of the gripper (X, Y gripper, Z).</summary>
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }
    }
}
