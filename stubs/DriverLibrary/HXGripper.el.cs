// Stand-in for the maker's DriverLibrary.HXGripper: the Elisa gripper's safe area (config).
namespace DriverLibrary
{
    public partial class HXGripper
    {
        /// <summary>Widest (narrowest for type 3) jaw opening at which the arm may travel.</summary>
        public float SafeWidth { get; set; }
        /// <summary>The X and gripper-Y window and the rotation the gripper keeps clear at.</summary>
        public float SafeXMin { get; set; }
        public float SafeXMax { get; set; }
        public float SafeYMin { get; set; }
        public float SafeYMax { get; set; }
        public float SafeAngle { get; set; }
        /// <summary>The Elisa mix's gripper references: close method (3: closes towards smaller), the turn
        /// position of a waste tip, the servo X, the horizontal (Y) distance, the waste (Euphon) XY and the staging position.</summary>
        public int CloseMethod { get; set; }
        public float TipsEuphonPos { get; set; }
        public float XLeftGripServoOffset { get; set; }
        public float HorizontalDistance { get; set; }
        public float EuphonPosX { get; set; }
        public float EuphonPosY { get; set; }
        public float StagingPos { get; set; }
        /// <summary>The Elisa dispense's rotation check: direction 3 is safe above the position, any other below it.</summary>
        public int RotateDirection { get; set; }
        public float SafeRotatePosition { get; set; }
        /// <summary>The Elisa place: enabled, the open widths and their zero, the switch position of the
        /// gripper axis and its parking kind, the Y limit of the rotary side and the rotary bypass.</summary>
        public bool Enable { get; set; } = true;
        public float FfirstOpenW { get; set; }
        public float FsecondOpenW { get; set; }
        public float Z0P0 { get; set; }
        public float SwitchPos { get; set; }
        public Enums.ParkingAxisType ParkingAxesType { get; set; }
        public float MinY { get; set; }
        public float RotaryBypass { get; set; }
        /// <summary>The Elisa pick: the jaw's closed (MinPos) and open (MaxPos) references and their offset,
        /// the Y chuck position and its direction (3: reversed), the drop switch, the XY band
        /// (TzStart..TzSafe, TyStart..TySafe) and the crossing offset.</summary>
        public float MinPos { get; set; }
        public float MaxPos { get; set; }
        public float Offset { get; set; }
        public float CurChuck { get; set; }
        public int DirectToPosDirection { get; set; }
        public float DropdownPos { get; set; }
        public float TzStart { get; set; }
        public float TzSafe { get; set; }
        public float TyStart { get; set; }
        public float TySafe { get; set; }
        public float CurToPreOffset { get; set; }
        /// <summary>The gripper's jaw axis.</summary>
        public static explicit operator HXAxis(HXGripper gripper) => gripper == null ? null : global::DriverManager.GrippersComp.CurrentInstance?.FindAxis(gripper.AxisName);
    }
}
