// Stand-in for the maker's DriverLibrary.HXGripper: further settings of one gripper, from
// config/<ModelType>/Components.json (positions, directions and the axis names of the unit).
namespace DriverLibrary
{
    public partial class HXGripper
    {
        public float BaseWidth { get; set; }
        public float GripOffset { get; set; }
        public float Thickness { get; set; }
        public bool RotateEnable { get; set; }
        public bool IsLargeTransport { get; set; }
        public bool GetIsLargeTransport() => IsLargeTransport;
        public int AxisGrippingObjectDirection { get; set; }
        public int AxisMountDirection { get; set; }
        public int Direction { get; set; }
        public int Status { get; set; }
        public int YDirection { get; set; }
        public int ZDirection { get; set; }
        public int directionOfGrabbingClawDown { get; set; }
        public bool HasAxisZ { get; set; }
        public bool IsSupportForceMove { get; set; }
        public bool isClawsGrabbed { get; set; }
        public float AvoidOffset { get; set; }
        public float AvoidPos { get; set; }
        public float AvoidX { get; set; }
        public float AvoidY { get; set; }
        public float CollisionZ { get; set; }
        public float DangerPosition { get; set; }
        public float DistancePckXFromTray { get; set; }
        public float DistancePckZFromTray { get; set; }
        public float DownOffset { get; set; }
        public float GripperHoldPosition { get; set; }
        public float Height { get; set; }
        public float HeightOfPlatform { get; set; }
        public float HeightTipGrippered { get; set; }
        public float HighAxisNeedToClose { get; set; }
        public float LoosenBeforePck { get; set; }
        public float MaxSize { get; set; }
        public float MinSize { get; set; }
        public float MotorActiveHeight { get; set; }
        public float OpenDistance { get; set; }
        public float PlateHigh { get; set; }
        public float ReferencePosition { get; set; }
        public float SX { get; set; }
        public float SafeArmY { get; set; }
        public float SafeMaxX { get; set; }
        public float SafeMaxY { get; set; }
        public float SafeMinX { get; set; }
        public float SafeMinY { get; set; }
        public float SafePos { get; set; }
        public float SafeX { get; set; }
        public float SafeY { get; set; }
        public float SafeYPosition { get; set; }
        public float SafeZPosition { get; set; }
        public float USLimit { get; set; }
        public float ZHome { get; set; }
        public float firstTipZDisplacement { get; set; }
        public float grippersToArmDistance { get; set; }
        public float progressiveTipTopHeigh { get; set; }
        public float progressiveZ1 { get; set; }
        public float releaseOpenZ { get; set; }
        public float upperUpSafeZOfyAxis { get; set; }
        public float zLowerLimit { get; set; }
        public float zUpperLimit { get; set; }
        /// <summary>Axis names of the gripper unit by role ("X", "Y", "Z").</summary>
        public AxisRoleMap axesDisplacement { get; set; } = new AxisRoleMap();
        public System.Collections.Generic.Dictionary<string, string> axesClampClosed { get; set; } = new System.Collections.Generic.Dictionary<string, string>();
        [Newtonsoft.Json.JsonIgnore] public string gripperName { get => Name; set => Name = value; }
        [Newtonsoft.Json.JsonIgnore] public HXAxis gripAxis => new HXAxis { Name = AxisName };
    }
}

namespace DriverLibrary
{
    /// <summary>Axis names by role; Values lists them in the configured order.</summary>
    public partial class AxisRoleMap : System.Collections.Generic.Dictionary<string, string>
    {
        public new string[] Values => System.Linq.Enumerable.ToArray(base.Values);
    }
}
