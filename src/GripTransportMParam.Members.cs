// Values the T400 machine (MachineT400) reads from this parameter.
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class GripTransportMParam
    {
        [JsonIgnore] public int Type { get => (int)gripModel; set => gripModel = value; }
    

        public float Velocity { get; set; }
        public float QusVelocity { get; set; }
        public float YusGoDownPos { get; set; }
        public float XusAngle { get; set; }
        public float YusMoveSpace { get; set; }
        public float Yus音MoveSpace { get; set; }
        public float QusMoveSpace { get; set; }
        public int OpenClip { get; set; }
        public float ThicknessOffset { get; set; }
        public float ThicknessOpenOffset { get; set; }
        public float ReferenceAxisPosition { get; set; }
        public float BaseMoveSpeed { get; set; }
        public float DropHeight { get; set; }
        public float HigherOpenHeight { get; set; }
        public float NAWidth { get; set; }
        public float ObjectPositionX { get; set; }
        public float ObjectPositionY { get; set; }
        public float KeepDistance { get; set; }
        public float GrapHeight { get; set; }
        public int HoverType { get; set; }
        public int getHoverType() => HoverType;
        public string Serialize() => JsonConvert.SerializeObject(this);
    

        [JsonIgnore] public float CatchXPosition { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float CavityCenterToCenter { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float CatchZPosition { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float PlateUpPostion { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float TXArmXYSpeed { get => gripSpeed; set => gripSpeed = value; }
        [JsonIgnore] public float GripPos { get => squeezeVal; set => squeezeVal = value; }
        [JsonIgnore] public float NearPos { get => spreadVal; set => spreadVal = value; }
        public float YPos { get; set; }
        public float ZPos { get; set; }
        public float YNearPos { get; set; }
        public int DelayTime { get; set; }
        public float FirstMotorLargeDownPosition { get; set; }
        public float GripBoardThinckness { get; set; }
        public float GripperOffset { get; set; }
        public float PlateBottomOffset { get; set; }
        public float SpitZ { get; set; }
        public float HangPlateDistance { get; set; }
        public float StackingSpeed { get; set; }
        public float StackingMaxDis { get; set; }
        public float PlateDownDistance { get; set; }
        public float OffsetGrip { get; set; }
        public float OffsetTailFrameGrip { get; set; }
        public float OffsetY { get; set; }
        public float OffsetZ { get; set; }
        public string PlatType { get; set; }
        public string LeftOrRight { get; set; }
        public string MorS { get; set; }
        public int Num { get; set; }
        public string DeviceName { get; set; }
        public int Direction { get; set; }
        public float FingerPressOffset { get; set; }
        public float FingerReleaseOffset { get; set; }
        public bool GripperAboveAxis { get; set; }
        public float Offset1 { get; set; }
        public float Offset2 { get; set; }
        public float SafeZPos { get; set; }
        public float SafetyDownZPos { get; set; }
        public float SafetyUpZPosition { get; set; }
        public float SeparationDistance { get; set; }
        public bool SwitchModeFromRailless2RailForGrippingOneTip { get; set; }
        public Point TargetPos { get; set; }
        public int TipType { get; set; }
        public float Value4 { get; set; }
        public float XOffset { get; set; }
        public float XOffset2 { get; set; }
        public float XPos { get; set; }
        public float YOffset { get; set; }
        public float ZInlet { get; set; }
        public float ZOffset { get; set; }
        public float ZOffset2 { get; set; }
        public float ZUpOffset { get; set; }
        public float loadFingerWaitTime { get; set; }
        public float BarcodeScanDistance { get; set; }
        public float GuanidinePos { get; set; }
        public float GuanidineVolume { get; set; }
        public bool HaveVariableOperationParams { get; set; }
        public int NoPenetrateType { get; set; }
        public float NozzleHeadHeight { get; set; }
        public float PenetrateAngle { get; set; }
        public string PlateType { get; set; }
        public float RTiltingAngle { get; set; }
        public bool SelectedTrays { get; set; }
        public float TakeTipPositionStop { get; set; }
        public float YTiltingAngle { get; set; }
        public float YUpPos { get; set; }
        public float ZDownPos { get; set; }
        public float ZUpPos { get; set; }
        public bool _IsCalibration { get; set; }
        public float fAxisMoveSpeed { get; set; }
        public float fAxisXOffset { get; set; }
        public float fAxisXpulseValue { get; set; }
        public float fAxisYOffset { get; set; }
        public float fAxisYpulseValue { get; set; }
        public float fGripperAxisXOffset { get; set; }
        public float fGripperAxisXpos { get; set; }
        public float fGripperOpeningDis { get; set; }
        public int fPlaceDirection { get; set; }
        public float fZAxisFinalHostPosition { get; set; }
        public float fZAxisOffset { get; set; }
        public float fZAxisPosition { get; set; }
        public string strSeletcTrayInfo { get; set; }
    

        [JsonIgnore] public float BiaxialXGrip { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float PlatformY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float BiaxialYGrip { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float BiaxialYInterrupt { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float XTransportPos { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float YGripLPos { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float DownZ { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float UpZ { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float ObjectWidth { get => objectWidth; set => objectWidth = value; }
        [JsonIgnore] public float GripL { get => gripperpowerVal; set => gripperpowerVal = value; }
        [JsonIgnore] public float MoveSpeed { get => gripSpeed; set => gripSpeed = value; }
        public float DownL { get; set; }
        public float GripGap { get; set; }
        public float GripZError { get; set; }
        public float ObjectHeight { get; set; }
        public float XFrontStandbyPos { get; set; }
    

        [JsonIgnore] public float Xpos { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float Ypos { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float HeightPos { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float GripperHeight { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float LowestPos { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float Speed { get => gripSpeed; set => gripSpeed = value; }
        [JsonIgnore] public float GripMode { get => gripModel; set => gripModel = value; }
        [JsonIgnore] public float LinearTransportMode { get => gripModel; set => gripModel = value; }
        [JsonIgnore] public float ClipSpace { get => spreadVal; set => spreadVal = value; }
        [JsonIgnore] public float TongsBackLash { get => squeezeVal; set => squeezeVal = value; }
        [JsonIgnore] public float SafeHeight { get => aviod_offset_z; set => aviod_offset_z = value; }
        [JsonIgnore] public float PickMaterialSize { get => objectWidth; set => objectWidth = value; }

        // Values the X3 transport reads that have no first name.
        public float TongsPos { get; set; }
        public float StartPos { get; set; }
        public float EndPos { get; set; }
        public float HHeight { get; set; }
        public float VHeight { get; set; }

        public string LogInfor() => JsonConvert.SerializeObject(this);
    
    

        [JsonIgnore] public float Position_GrippingArm_X { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float Position_GrippingArm_Y { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float Position_GrippingArm_Z { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float Position_SafeZ { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float Speed_Acceleration { get => gripSpeed; set => gripSpeed = value; }
        public float Position_Receive { get; set; }
        public float Position_Send { get; set; }
        public float ChamberHeight { get; set; }
    

        public float CaLoad1Position { get; set; }
        public float CaLoad2Position { get; set; }
        public float ClampOffset { get; set; }
        public float DisChecked { get; set; }
        public float GripForce { get; set; }
        public float MaterialHeightBase { get; set; }
        public float MaterialHeightEnd { get; set; }
        public float SafeOffsetZ { get; set; }
        public float SkBtmToTopHeight { get; set; }
        public float SkCzHeight { get; set; }
        public float SkGripMotorSpeedPercent { get; set; }
        public float SkMasterTBHeight { get; set; }
        public float SkReadyPosition { get; set; }
        public float SkTopCropBtmHeight { get; set; }
        public float TargetPositionX { get; set; }
        public float TargetPositionY { get; set; }
        public float TargetPositionZ { get; set; }
    
    

        /// <summary>The place point: arm X, arm Y, the place depth (Z) and the safe height.</summary>
        [JsonIgnore] public float GripDeckGap { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float InResetOutGap { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float FinishByPass { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float SafeGap { get => basezAxisVal; set => basezAxisVal = value; }
        /// <summary>Gripper axis target while carrying, the extra width it opens by, and the XY offset of the approach point.</summary>
        public float GXPulse { get; set; }
        public float GripWidth { get; set; }
        public float GripXPos { get; set; }
        public float GripZPos { get; set; }
        /// <summary>Height above the place depth from which the last approach is made (0: a fixed 20).</summary>
        public float GripDistance { get; set; }
        /// <summary>Release: below 3 the first open width, else the second; the offset is added per jaw.</summary>
        public float OpenMode { get; set; }
        public float OpenOffset { get; set; }

        // MachineElisa.Pick: the tube point (X, Y, depth Z and its safe Z), the gripper Y safe
        // position, the speed, the jaw distances and the collet drop/pick offsets.
        [JsonIgnore] public float DestinationTubeX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float DestinationTubeY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float DestinationTubeZ { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float DestinationTubeZSafe { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float GripperV { get => gripSpeed; set => gripSpeed = value; }
        public float SourceTubeZSafe { get; set; }
        public float DestinationTubeGripperJawsDistance { get; set; }
        public float TipGripperDistance { get; set; }
        public float GripperOpenDistance { get; set; }
        /// <summary>Passed as the last argument of the closing move; must not be 0.</summary>
        public float RandomOffsetRangeX { get; set; }
        public bool IsGripperFirst { get; set; }
        public float ColletDropHeight { get; set; }
        public float ColletDropXDistance { get; set; }
        public float ColletDropYDistance { get; set; }
        public float ColletPickHeight { get; set; }
    

        /// <summary>Arm X and Y of the place point.</summary>
        [JsonIgnore] public float TransferPlacePositionZ { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float TransferGripPositionY { get => yAxisVal; set => yAxisVal = value; }
        /// <summary>Arm Z: the place depth and the safe height.</summary>
        [JsonIgnore] public float GetFeedbackForceMax { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float GetFeedbackForceMin { get => basezAxisVal; set => basezAxisVal = value; }
        /// <summary>Speed of the moves.</summary>
        [JsonIgnore] public float Pressure { get => gripSpeed; set => gripSpeed = value; }
        /// <summary>Gripper axis position over the rack, and the offsets added to it and to arm X.</summary>
        public float HighBulkPlacePos { get; set; }
        public float OffsetGripper { get; set; }
        public float OffsetX { get; set; }
        /// <summary>Gap the jaw opens by beyond the tube on each side.</summary>
        public float GSFromBulkBottom { get; set; }
        /// <summary>Below 3: the bottom rack; otherwise the top rack.</summary>
        public int PlaceAndGripAlias { get; set; }
    

        [JsonIgnore] public float Posx { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float Posy { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float PosZ { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float gripWidth { get => objectWidth; set => objectWidth = value; }
        /// <summary>Speed of the gripper moves, and the arm speed ratio (acceleration/deceleration) of the arm moves.</summary>
        public int moveVelocity { get; set; }
        public float AcDcRatio { get; set; }
        /// <summary>X the arm retreats to before approaching Posx; not beyond Posx.</summary>
        public float SafePosx { get; set; }
        public float axisYpos { get; set; }
        public float axisZpos { get; set; }
        public float objectHeight { get; set; }
        public float gripHeight { get; set; }
        public float gripLength { get; set; }
        public float gripOffset { get; set; }
        public float force { get; set; }
        public float breakDistance { get; set; }
        public float releaseDistance { get; set; }
        public float xOffset { get; set; }
        public float yOffset { get; set; }
        public float zOffset { get; set; }
        public float IncreaseX { get; set; }
        public float IncreaseY { get; set; }
        public float ExcessY { get; set; }
        public float PitchD { get; set; }
        public float ThicknessMaterialSource { get; set; }
        /// <summary>Below 3: glass/EVA; otherwise TPT; and the number of sheets already placed.</summary>
        public int MaterialType { get; set; }
        public int MaterialNum { get; set; }
    
    }

    // Second name that MachineBase.Transfer reads: the transport kind (1 swing, 2 up/down) is the grip model.

    // Members the base Pick (MachineBase.Pick.cs) and Place (MachineBase.Place.cs) read.

    // Names the NucleicAcid_1 / NucleicAcid_2 / mRNA machines read. An alias reads and writes
    // the property of the first name (one store per value); the others are values only these
    // machines take.

    // Names MachineSH (Choice_SH) reads in Pick and Place. An alias reads and writes the existing
    // member (one store per value); the others are values only this machine takes.

    // Second names that MachineX3.Pick/Place(GripTransportMParam) read; each one reads and writes
    // the property of the first name, so there is one store per value.

    // Names MachineT200.Place reads. An alias reads and writes the existing member (one store per
    // value); the others are values only this machine takes.

    // Names MachineElisa.Place reads. An alias reads and writes the first-commit member (one store
    // per value); the others are values only this machine takes.

}

namespace DriverLib.Engine
{
    // X5 Pick: the item point (arm X, Y, the Z band ItemY1..ItemY2 and its offset), the gripper Y at the item and above it,
    // the jaw's gap and the item size class, the safe distance and the gripper Y tilt.
    public partial class GripTransportMParam
    {
        public float ItemX { get; set; }
        public float ItemY { get; set; }
        public float ItemY1 { get; set; }
        public float ItemY2 { get; set; }
        public float ItemY2Offset { get; set; }
        public float ItemYTop { get; set; }
        public float ItemZ { get; set; }
        public float ItemZTop { get; set; }
        public float ItemSZ { get; set; }
        /// <summary>Below 3: the small opening; otherwise the large one.</summary>
        public int ItemZNum { get; set; }
        public float ItemZDistance { get; set; }
        /// <summary>Gap kept while carrying; 0 is refused.</summary>
        public float TransportSafeDistance { get; set; }
        public float AngleZ { get; set; }
    }
}
