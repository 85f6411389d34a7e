using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Names the NucleicAcid_1 / NucleicAcid_2 / mRNA machines read. An alias reads and writes
    // the property of the first name (one store per value); the others are values only these
    // machines take.
    public partial class GripTransportMParam
    {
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
        public int PlateType { get; set; }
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
        public float strSeletcTrayInfo { get; set; }
    }
}
