// Stand-in for the maker's DriverLibrary.HXGripper: further settings of one gripper, from
// config/<ModelType>/Components.json (reference panel, yield positions, tighten permission).
namespace DriverLibrary
{
    public partial class HXGripper
    {
        public float ReferencePanelLength { get; set; }
        public float ReferencePanelWidth { get; set; }
        public float YieldTipStartGrabRotatePos { get; set; }
        public float YieldTipCenterGrabFBPos { get; set; }
        public float YieldStartAxisyPos { get; set; }
        public bool IsTightenAllowed { get; set; }
        public float ReferenceTipOffsetY { get; set; }
        /// <summary>Arm X beyond which the gripper must be parked before the arm travels.</summary>
        public float VacuumOnDo { get; set; }
        public float GetVacuumOnDoWithDirection() => VacuumOnDo;
        public float AxisZPosOnWork { get; set; }
        public float GripperZOnWork { get; set; }
        /// <summary>R beyond which the gripper is in the tip work area, and its safe R.</summary>
        public float WorkAreaR { get; set; }
        public float SafePosR { get; set; }
        /// <summary>Address of the drive of the gripper's axis.</summary>
        public string AxisIp { get; set; }
        /// <summary>Positions of the X3 pick (config): clamp limits, safe Z band, parking of the W and T axes.</summary>
        public float GripperClampPos { get; set; }
        public float XClampPos { get; set; }
        public float SafeZMovePos { get; set; }
        public float SafeZMoveRange { get; set; }
        public float HighestPos { get; set; }
        public float ZMovePos { get; set; }
        public float SafeTongsPos { get; set; }
        /// <summary>True when the gripper has its own up/down axis (AxisSet.GripperUpDownAxisName).</summary>
        public bool UpAndDownModule { get; set; }
        [Newtonsoft.Json.JsonIgnore] public string name => Name;
        /// <summary>Place settings of the X3 gripper (config): Z1 axis present, home Z, X/Y limits.</summary>
        public int _Z1Axis { get; set; }
        public string[] TipNames { get; set; } = new string[0];
        public float ZHomePos { get; set; }
        public float XMinPos { get; set; }
        public float XMaxPos { get; set; }
        public float XMidPos { get; set; }
        public float YMidPos { get; set; }
        public float XZeroExtremePos { get; set; }
        public float ZZeroExtremePos { get; set; }
        /// <summary>Gripper and gripper-Z positions for carrying a corrected object.</summary>
        public float TransferPos { get; set; }
        public float ObjectCorrectTransferPos { get; set; }
        /// <summary>Resets the gripper's state (open, holding nothing) when <paramref name="isReset"/>.</summary>
        public void Cx1(bool isReset)
        {
            if (!isReset) return;
            IsOpen = true;
            IsHolding = false;
        }
    }
}
