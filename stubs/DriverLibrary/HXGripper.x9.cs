// Stand-in for the maker's DriverLibrary.HXGripper: the lift height and safe Y the X9 jobs read (config).
namespace DriverLibrary
{
    public partial class HXGripper
    {
        public float LiftPos { get; set; }
        [Newtonsoft.Json.JsonIgnore] public float SafeYPos => SafeYPosition;
        /// <summary>Gripper X above (below, with HoldingMode 3) HholdingLv is out of its parking place.</summary>
        public int HoldingMode { get; set; }
        public float HholdingLv { get; set; }
        /// <summary>Arm X and Y beyond which the gripper must be cleared before tips are loaded.</summary>
        public float TipLen { get; set; }
        public float TipLine { get; set; }
        /// <summary>Parking position of the gripper jaw.</summary>
        public float GrpprperInitPos { get; set; }
        /// <summary>Reach within which the jaw can close without clearing; the gripper travel target and jaw rest position (config).</summary>
        public float MaxGripperCloseDistance { get; set; }
        public float XLen { get; set; }
        public float InitPos { get; set; }
        /// <summary>Arm X beyond which the jaw is opened before picking tips, and the jaw's open position (config).</summary>
        public float SafeLength { get; set; }
        public float OpenPosition { get; set; }
        /// <summary>Arm X beyond which the gripper is parked before coating; its arm-side park position and jaw width (config).</summary>
        public float MinDistance { get; set; }
        public float DistanceToArm { get; set; }
        public float Width { get; set; }
        // Place geometry of the X9 gripper (config): reference Y, heights and distances that decide which
        // axes are cleared first, the safe distance above a reference, the feed heights of the two
        // material kinds, whether the jaw works reversed, and the cup it carries.
        public float ReferenceY1 { get; set; }
        public float ReferenceHeight1 { get; set; }
        public float ReferenceDis1 { get; set; }
        public float ReferencePitch33 { get; set; }
        public float SafeDis { get; set; }
        public float vacutpl { get; set; }
        public float lmoffset { get; set; }
        public bool IsReversed { get; set; }
        public GripperCup cup { get; set; } = new GripperCup();
        // Pick geometry of the X9 gripper (config): where the tips end, the jaw's travel and open
        // positions, how spent tips are recycled, and whether the jaw has a break axis.
        public float EndTipYpos { get; set; }
        public float EndTipZpos { get; set; }
        public float MinPosition { get; set; }
        public float MaxPositon { get; set; }
        public float TransportOpenPosition { get; set; }
        public float GripOpenPosition { get; set; }
        public RecycleType TipRecycleModel { get; set; }
        public bool CanBreak { get; set; }
        public float AxisSafetPosition { get; set; }
        public float getMinPosition() => MoveRange != null && MoveRange.Length > 0 ? MoveRange[0] : 0f;
        public float GetAxisSafetPosition() => AxisSafetPosition;
    }
}
