// Stand-in for the maker's DriverLibrary.HXGripper: a gripper kept in memory (open/closed/holding) with
// its configured positions.
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System;

namespace DriverLibrary
{
    public partial class HXGripper
    {
        public string Name { get; set; }
        public string AxisName { get; set; }
        public string ZAxisName { get; set; }
        public bool IsOpen { get; set; } = true;
        public bool IsHolding { get; set; }
        /// <summary>HXAxis.DownMoves when the jaw last opened.</summary>
        [JsonIgnore] public long OpenedAt { get; set; }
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
    

        public string RotateAxisName { get; set; }
        public string OptionAxisName { get; set; }
        public string AxisXName { get; set; }
        public string AxisYName { get; set; }
        public string AxisNAName { get; set; }
        [JsonIgnore] public string AxisZName => ZAxisName;
        [JsonIgnore] public string ClampOpenAxisName => AxisName;
        public GripperType Type { get; set; }
        public bool IsNA { get; set; }
        public bool IsOptionGripTransport { get; set; }
        public GripperTips Tips { get; set; } = new GripperTips();

        public float GripperOpenClipOffset { get; set; }
        public float MaxBladingPosition { get; set; }
        public float OptionSwitchPosition { get; set; }
        public float MvAxisMaxPosition { get; set; }
        public float YAxisMaxPosition { get; set; }
        public float Y2AxisMaxPosition { get; set; }
        public float Y2SwitchPosition { get; set; }
        public float ClampWidth { get; set; }
        public float LargeClampWidth { get; set; }
        public float OpenWidth { get; set; }
        public float LargeOpenWidth { get; set; }
        public float KeepDistance { get; set; }
        public int AxisSpeed { get; set; } = 100;
        public float BasketHeight { get; set; }
        public float BasketPosiNA { get; set; }
        public float BasketPosiX { get; set; }
        public float CatchHeight { get; set; }
        public float DeckHeight { get; set; }
        public int ZGripDirection { get; set; }
        public float GripperRetractSpacePos { get; set; }
        public float ReleaseTipPos { get; set; }
        public float ToZero { get; set; }
        public float UnMountSafeZ { get; set; }
        public float OpenPosY { get; set; }
        public float TubePlaceZPos { get; set; }
        public float ActionPos { get; set; }
        public float CatchBarPos { get; set; }
        public float ApplyPresureAngle { get; set; }
        public float AvoidAngle { get; set; }
        public float AvoidHeight { get; set; }
        public float SafeRadius { get; set; }
        public float CaisAfterDispensePosition { get; set; }
        public float GriperReadyPosition { get; set; }
        public float CurhandDistance { get; set; }
        public float CurhandGrippers { get; set; }
        public float RefPosition { get; set; }
        public float GripperPickupZPosition { get; set; }
        public float GripperSafePos { get; set; }
        public float LowLimit { get; set; }
        public float MaxInnerRedius { get; set; }
        public float NoZFeetingTipZ { get; set; }
        public float XEntreTipPoint { get; set; }
        public float ObjBaseDiameter { get; set; }
        public float TipBaseDiameter { get; set; }
        public float SafeXPosition { get; set; }
        public float SafeGripperHeight { get; set; }
        public float SafeAreaX { get; set; }
        public float SafePosition { get; set; }
        public float XSafePos { get; set; }
        public float XWaitPos { get; set; }
        public float ZWaitPos { get; set; }
        public float MaxDeleteID { get; set; }
        public float ArmXForGripperPos { get; set; }
        public float ArmZForGripperPos { get; set; }
        public float DishGripperPos { get; set; }
        public float DishHeight { get; set; }
        public float DishReadyPos { get; set; }

        [JsonIgnore] public float GetBasketHeight => BasketHeight;
        [JsonIgnore] public float GetBasketPosiNA => BasketPosiNA;
        [JsonIgnore] public float GetBasketPosiX => BasketPosiX;
        [JsonIgnore] public float GetCatchHeight => CatchHeight;
        [JsonIgnore] public float GetDeckHeight => DeckHeight;
        [JsonIgnore] public int GetZGripDirection => ZGripDirection;
        public int GetAxisSpeed() => AxisSpeed;
        public float GetAxisKeepDistance(HXAxis axis) => KeepDistance;
        public float GetClampWidth(bool large) => large ? LargeClampWidth : ClampWidth;
        public float GetOpenWidth(bool large) => large ? LargeOpenWidth : OpenWidth;
        public float PARA_LDZ_POS_DISHGRYPPER() => DishGripperPos;
        public float PARA_LDZ_POS_DISHHEIGHT() => DishHeight;
        public float PARA_LDZ_POS_DISHREADY() => DishReadyPos;
    

        public float OffsetX { get; set; }
        public float OffsetY { get; set; }
        public float BaseWidth2 { get; set; }
    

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
    

        public bool IsEnableInfrared { get; set; }
        public float YieldEndAxisxPos { get; set; }
        public float YieldEndAxisyPos { get; set; }
        /// <summary>The kind of gripper (see GripType).</summary>
        public int GripType { get; set; }
        public float OpenPos { get; set; }
        public float ZOnGripperAxis { get; set; }
        public float YOnGripperAxis { get; set; }
        public float BottomZWithTip { get; set; }
        public float GetZOnGripperAxis() => ZOnGripperAxis;
        public float GetYOnGripperAxis() => YOnGripperAxis;
        public float GetBottomZWithTip() => BottomZWithTip;
        public float GripZero { get; set; }
        public float FixGripPosX { get; set; }
        public float FixGripPosY { get; set; }
        public float FixGripPosZ { get; set; }
        /// <summary>The gripper's parked position.</summary>
        public float HomePosition { get; set; }
    

        public List<HXAxis> Axes { get; set; } = new List<HXAxis>();
        public bool HasAxis => Axes.Count > 0;
        public bool IsNeedCheckX { get; set; }
        public float AvoidRotate { get; set; }
        public float ChipHighPos { get; set; }
        public float CloseMinPos { get; set; }
        public float OpenMaxPos { get; set; }
        public float GripPos { get; set; }
        public float ObjectPosition { get; set; }
        public float ObjectToClampDistance { get; set; }
        public float PartDownZ { get; set; }
        public float PartGripGap { get; set; }
        public float PartGripGapTargetX { get; set; }
        public float PartGripGapTargetZ { get; set; }
        public float RejectPosition { get; set; }
        public float SafeR { get; set; }
        public float SafetyOffset { get; set; }
        public float SafetyPos { get; set; }
        public float SafetyX { get; set; }
        public float SafetyY { get; set; }
        public float TargetPicePos { get; set; }
        public float V3024TipLength { get; set; }
        public float ZPosition { get; set; }
        public float iSafeX { get; set; }
        public float iSafeZ { get; set; }
    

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
    
    

        [Newtonsoft.Json.JsonIgnore] public bool HasMaterial => IsHolding;
    

        public bool HasGripper { get; set; }
        public float StartPosZ { get; set; }
        public float GripTransferZOffset { get; set; }
        public float TransferStartPosZ { get; set; }
    

        public float AvoidArmPosition { get; set; }
        public float AvoidArmY { get; set; }
        public float AvoidGripperY { get; set; }
        public float AvoidRotatePosition { get; set; }
        public float CameraPosX { get; set; }
        public float CameraPosiX { get; set; }
        public float CameraPosiZ { get; set; }
        public bool CanPreparePos { get; set; }
        public float CatchPosition { get; set; }
        public float CurrentHight { get; set; }
        public float DefaultX { get; set; }
        public float DefaultY { get; set; }
        public float FBPos { get; set; }
        public float LengthSeparation { get; set; }
        /// <summary>The gripper's own length below its mount (mm).</summary>
        public float Length { get; set; }
        public float GliperPosition { get; set; }
        public bool HasZAxis { get; set; }
        public bool HasSensor { get; set; }
        public float OrgPos { get; set; }
        public float PatchJawClosePosition { get; set; }
        public float PatchJawGraspMaxPosition { get; set; }
        public float PatchJawOpenPosition { get; set; }
        public float RefAxisX { get; set; }
        public float RotatePos { get; set; }
        public float SafeDistance { get; set; }
        public float SafeHeightZ { get; set; }
        public float SafeXLimit { get; set; }
        public float SafeXPos { get; set; }
        public float SafeZPos { get; set; }
        public float SkEmptyPlaceXPosition { get; set; }
        public float SkEmptyPlaceYPosition { get; set; }
        public float SkOffsetZ { get; set; }
        public float SkPlaceBtmZHeight { get; set; }
        public float SkPlaceTopZHeight { get; set; }
        public float SkReleaseZHeight { get; set; }
        public float SkSafeYPosition { get; set; }
        public float GetLengthSeparation() => LengthSeparation;
        /// <summary>The Z axis that carries a plate when moving one, else the gripper itself.</summary>
        public string GetName(bool movingPlate) => movingPlate && ZAxisName != null ? ZAxisName : Name;
    
    

        public int ClampStatus { get; set; }
        public float DefaultPos { get; set; }
        public float PosX { get; set; }
        public float PosY { get; set; }
        public float PosZ { get; set; }
        public float Min { get; set; }
        public float MinZ { get; set; }
    
    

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
    

        /// <summary>The way the jaw travels to home (config).</summary>
        public GripperDirection HomeDirection { get; set; }
        /// <summary>Jaw opening at home (config).</summary>
        public float HomeLength { get; set; }
        public float GetHomeLength() => HomeLength;
        /// <summary>Widest jaw opening: the top of the move range.</summary>
        public float GetMax() => MoveRange[MoveRange.Length - 1];
        /// <summary>How many jaws the gripper unit works with (config).</summary>
        public int GripperCount { get; set; } = 1;
        /// <summary>Second (small-object) reference width of the jaws (config); X is the first.</summary>
        public float XL { get; set; }
        [Newtonsoft.Json.JsonIgnore] public float WidthMm => X;
        [Newtonsoft.Json.JsonIgnore] public float MinWidthMm => XL;
    

        public float FixedPos { get; set; }
        public float GripWidth { get; set; }
        public int GripperPierceType { get; set; }
        public float YNoPenetratePos { get; set; }
        public float RNoPenetratePos { get; set; }
        public float PierceTipYWaitPos { get; set; }
        public float PierceTipYDownPos { get; set; }
        public float PierceTipRWaitPos { get; set; }
        public float PierceTipRDownPos { get; set; }
        public float GripperTipYPierceSafeDis { get; set; }
        public float GripperTipRPierceSafeDis { get; set; }
        public float GripperTakeTipLength { get; set; }
        public float GripperRelativeBarcodeDistance { get; set; }
        public float GripperOffsetTip { get; set; }
        public bool GripperIsGuanidineArip { get; set; }
        public string GuanidineAxisName { get; set; }
        /// <summary>The channel axes bound to this gripper.</summary>
        public string[] BoundAxisNames { get; set; } = new string[0];
        public float ReleaseMachinePos { get; set; }
        public float SafeXMachinePos { get; set; }
        public float PlaceFingerDistance { get; set; }
        public float AvoidDistance { get; set; }
        public float VerticalOpenPos { get; set; }
        public float HorizontalOpenPos { get; set; }
        public bool IsVertical { get; set; }
        /// <summary>The gripper's kind (3: its X counts the other way), as GripType.</summary>
        public int CheckIsVertical() => GripType;
        [Newtonsoft.Json.JsonIgnore] public HXAxis GripperAxis => new HXAxis { Name = AxisName };
        [Newtonsoft.Json.JsonIgnore] public HXAxis GuanidineAxis => new HXAxis { Name = GuanidineAxisName };
        /// <summary>The bound channel axes, mapped.</summary>
        public IEnumerable<TResult> Select<TResult>(Func<HXAxis, TResult> selector) => BoundAxisNames.Select(n => selector(new HXAxis { Name = n }));
    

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
    

        public float ParkPosX { get; set; }
        public float ParkPosR { get; set; }
    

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
        /// <summary>The axis that moves the gripper's break (config).</summary>
        public string BreakAxisName { get; set; }
        public float AxisSafetPosition { get; set; }
        public float getMinPosition() => MoveRange != null && MoveRange.Length > 0 ? MoveRange[0] : 0f;
        public float GetAxisSafetPosition() => AxisSafetPosition;
        /// <summary>Dispense clearance of the X9 gripper (config): arm X and Y it parks at, and the gripper Z above which it is out of the way.</summary>
        public float PosInHand { get; set; }
        public float currentOffset { get; set; }
        public float maxPos { get; set; }
        /// <summary>The gripper's mounting kind: 3 reverses its height comparison (Direction).</summary>
        public int hxGripperGetType() => Direction;
    
    

        public AxisGripperType type { get; set; }
        public bool isMainAxis { get; set; }
        public float LeadScrew { get; set; } = 1f;
        public float PositionPlaceTip { get; set; }

        /// <summary>Alarm when its axis is in alarm, Initialized once its axis is homed.</summary>
        [JsonIgnore]
        public AxisGripperStateType workState
        {
            get
            {
                var axis = DriverManager.GrippersComp.CurrentInstance?.FindAxis(AxisName);
                if (axis == null) return AxisGripperStateType.UnInitialized;
                return axis.IsAlarm ? AxisGripperStateType.Alarm : axis.IsHomed ? AxisGripperStateType.Initialized : AxisGripperStateType.UnInitialized;
            }
        }

        /// <summary>The loaded gripper whose jaw axis is this gripper-card axis (null when none is).</summary>
        public static explicit operator HXGripper(HXAxis axis)
            => axis == null ? null : DriverManager.GrippersComp.CurrentInstance?.GetGripperByAxisName(axis.Name);
    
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

namespace DriverLibrary
{
    // X5 Choice (config): arm X beyond which the gripper is in the tips' way, the powered Z's parked height, the jaw's release position.
    public partial class HXGripper
    {
        public float LowerLimit { get; set; }
        public float UpperLimit { get; set; }
        public float ReleasePosition { get; set; }
    }
}

namespace DriverLibrary
{
    // X5 LoadTip (config): the clamp position that keeps it clear of the tips, and its direction (3: closing lowers the position).
    public partial class HXGripper
    {
        public float ClampSafePosition { get; set; }
        public int ClampDirection { get; set; }
    }
}

namespace DriverLibrary
{
    // X5 UnloadTip (config): the rotation beyond which the gripper is in the tips' way (Direction 3: below it).
    public partial class HXGripper
    {
        public float AngleLimit { get; set; }
    }
}

namespace DriverLibrary
{
    // X5 MultiChoice (config): arm X beyond which the gripper is in the way, the arm Z it is then raised to, the jaw's clamp position.
    public partial class HXGripper
    {
        public float Range { get; set; }
        public float SpaceHeight { get; set; }
        public float ClampPos { get; set; }
    }
}

namespace DriverLibrary
{
    // X5 Place (config): where the tube rack side begins on the gripper axis and on Y, the arm X/Y the gripper parks at,
    // the jaw's distance that keeps clear of the tips, the jaw thickness, and the release widths of the bottom and top rack.
    public partial class HXGripper
    {
        public float XTubeBulksideDistance { get; set; }
        public float YTubeBulksideDistance { get; set; }
        public float XAxisLowerLimit { get; set; }
        public float YAxisLowerLimit { get; set; }
        public float TipAvoidDistance { get; set; }
        public float JawThickness { get; set; }
        public bool hasTop { get; set; }
        public float BottomPlaceInfo { get; set; }
        public float TopPlaceInfo { get; set; }
    }
}

namespace DriverLibrary
{
    // X5 Coating (config): arm X beyond which the gripper is in the way, the arm Z it is pushed to, the gripper Z it is raised to.
    public partial class HXGripper
    {
        public float WorkingDistance { get; set; }
        public float PushDistance { get; set; }
        public float HeightY { get; set; }
    }
}

namespace DriverLibrary
{
    // X5 Pick (config): the gripper's Y axis, the jaw's open widths (small and large item), the gap it keeps, whether it grips
    // from outside, the Y beyond which it works over the rack, and the arm Y it parks at.
    public partial class HXGripper
    {
        public string YAxisName { get; set; }
        public float GripOpenMini { get; set; }
        public float GripOpenMax { get; set; }
        public float GripSafeDistance { get; set; }
        public bool IsExternal { get; set; }
        public float WorkSafeDistance { get; set; }
        public float YSafePos { get; set; }
    }
}

namespace DriverLibrary
{
    // X5 Mix (config): the second X (X2) the gripper parks at.
    public partial class HXGripper
    {
        public float SafeX2 { get; set; }
    }
}

namespace DriverLibrary
{
    // X5 Dispense (config): the jaw's park position, the position beyond which it is out (direction 3: below it),
    // and the arm X/Y the gripper parks at when the jaw is out.
    public partial class HXGripper
    {
        public float JawParkPosition { get; set; }
        public float JawPositionRetracted { get; set; }
        public int JawOpenDirection { get; set; }
        public float JawDeviationLimit { get; set; }
        public float JawDeviationZLimit { get; set; }
    }
}
