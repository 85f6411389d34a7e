// Stand-in for the maker's DriverLibrary.HXGripper: a gripper kept in memory (open/closed/holding) with
// its configured positions.
using Newtonsoft.Json;
using System.Collections.Generic;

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
        public float ObjectHeigth { get; set; }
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
