
/*
 * Gathers into one partial class the coating parameters that the several coating routines read,
 * serialized with Newtonsoft.Json. Most members are independent auto-properties that travel in the
 * JSON. The JsonIgnore members are aliases that each read and write an existing field or property,
 * so several names share one store, and none of them appears in the JSON under its second name.
 * Writing through any alias therefore changes what every other name bound to the same store
 * returns.
 */
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class CoatingMParam
    {
        /// <summary>
        /// ArmId and ArmID are two names for the armId field, so setting either one changes what
        /// the other returns.
        /// </summary>
        [JsonIgnore] public int ArmId { get => armId; set => armId = value; }
        [JsonIgnore] public int ArmID { get => armId; set => armId = value; }
        public float Speed { get; set; }
        // MachineBase.Coating.cs
        public float WriteArea { get; set; }
        public float TipBoxArea { get; set; }
        public float ImageCols { get; set; }
        public float TubePitch { get; set; }
        public float Lform_X { get; set; }
        public float Lform_Y { get; set; }
        public float Hform { get; set; }
        public float Fform { get; set; }
        public bool IsUseDisIndex { get; set; }
        public string CultureVesselName { get; set; }
        public string DistanceMapReferencePointInCultureVesselIncoordinate { get; set; }
        public int Repeats { get; set; }
        public float AddHeight { get; set; }
        // MachineBase.CoatingNew.cs
        public int coatingNum { get; set; }
        public float InkVolume { get; set; }
        public float TipOffsetZ { get; set; }
        public float EtchOffsetZ { get; set; }
        public float InkZ { get; set; }
        public float AspirateVacuum { get; set; }
        public bool IsEtch { get; set; }
        public float ReleasePositionX { get; set; }
        public float ReleasePositionY { get; set; }
        public int releaseCountX { get; set; }
        public int releaseCountY { get; set; }
        public float releaseIntervalX { get; set; }
        public float releaseIntervalY { get; set; }
        public string EtchBoxCoorCode { get; set; }
        public string VacOriginPointOffset { get; set; }
        public float TipOffsetZOffset { get; set; }
        public int CoatingFrequency { get; set; }
        // MachineBase.CoatingOldSpray.cs
        public int Counts { get; set; }
        /// <summary>
        /// Arm is an independent int with its own serialized value and does not share the armId
        /// store behind ArmId and ArmID.
        /// </summary>
        public int Arm { get; set; }
        public float Width { get; set; }
        public float Pitch { get; set; }
        public float Height { get; set; }
        public float Gap { get; set; }
        public float CenterHeightOffsetZ { get; set; }
        public float ApplyPresureOffsetZ { get; set; }
        public bool UseGlobalCulturePlateDistance { get; set; }
        public string DropOffset { get; set; }
        public float FetchOffsetX { get; set; }
        public float FetchOffsetY { get; set; }
        public float CalibrationX { get; set; }
        public float CalibrationY { get; set; }
        public float DropOffsetZ { get; set; }
        public float TagetSpace { get; set; }
        // MachineBase.CoatingOld2.cs
        public int Type { get; set; }
        public float Diameter { get; set; }
        public float Interval { get; set; }
        public float MaxDiameter { get; set; }
        public float MaterialDiameter { get; set; }
        public string StartPosition { get; set; }
        public float CenterX { get; set; }
        public float CenterY { get; set; }
        public float CoatingZ { get; set; }
        public float SafeZ { get; set; }
        public bool ForceMeasure { get; set; }
        public string CultureName { get; set; }
        public int JogCount { get; set; }
        public float JogHeight { get; set; }
        // MachineBase.CoatingOldPort.cs
        public int Id { get; set; }
        public float UseMaxHeight { get; set; }
        public float BaseHeight { get; set; }
        public float LimitHeight { get; set; }
        public float OverPortHeight { get; set; }
        public float PortHeight { get; set; }
        public Point BasePoint { get; set; }
        public float XYSpeed { get; set; }
    

        /// <summary>
        /// Culture forwards to the CultureVesselName property rather than to a field, so a value
        /// set here is serialized under the name CultureVesselName.
        /// </summary>
        [JsonIgnore] public string Culture { get => CultureVesselName; set => CultureVesselName = value; }
        /// <summary>
        /// RunSpeed and CoatVelocityY both read and write coatingSpeed; for example, after RunSpeed
        /// is set to 20, CoatVelocityY returns 20.
        /// </summary>
        [JsonIgnore] public float RunSpeed { get => coatingSpeed; set => coatingSpeed = value; }
        public float PlatePosX { get; set; }
        public float HoleStepX { get; set; }
        public float PlateWight { get; set; }
        public int GetTipShakeTimes { get; set; }
        public bool IsScanTip { get; set; }
        public string ScanTipBoxFirstPosPhy { get; set; }
        public float ShakeDistance { get; set; }
        public float ShakeSpeed { get; set; }
        public float TipBoxHeigth { get; set; }
        public float TipPlateFirstPosX { get; set; }
        public float TipPlateFirstPosY { get; set; }
        public float TipSafeHeigth { get; set; }
    
    

        /// <summary>
        /// CoatingSpeed is an int with its own serialized store, separate from the float
        /// coatingSpeed field that RunSpeed and CoatVelocityY share, so assigning one leaves the
        /// other unchanged.
        /// </summary>
        public int CoatingSpeed { get; set; }
        public int LBXVal { get; set; }
        public float LongDistance { get; set; }
        public float LongDistance2 { get; set; }
        public int Offset { get; set; }
        public float StartXVal { get; set; }
        public float StartYVal { get; set; }
        public bool SupportHoleCorrected { get; set; }
        public int TipDistance { get; set; }
        public int UBXVal { get; set; }
        public float UBYVal { get; set; }
        public float WorkSupportHorSensorOffset { get; set; }
        public string WorkSupportPos { get; set; }
        public float ZOscillationDistance { get; set; }
        public float ZOscillationTime { get; set; }
    
    

        /// <summary>
        /// ArmInfo stores into coatingShape, not armId, so it is independent of ArmId and ArmID
        /// despite its name.
        /// </summary>
        [JsonIgnore] public int ArmInfo { get => coatingShape; set => coatingShape = value; }
        /// <summary>
        /// PosX, PosY and PosZ map to the xAxisVal, yAxisVal and zAxisVal fields, and PosZUp maps
        /// to basezAxisVal; none of these values is serialized under these four names.
        /// </summary>
        [JsonIgnore] public float PosX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float PosY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float PosZ { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float PosZUp { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float CoatingLength { get => coatingTipsOutWidth; set => coatingTipsOutWidth = value; }
        [JsonIgnore] public float CoatingLengthY { get => coatingTipsInWidth; set => coatingTipsInWidth = value; }
        [JsonIgnore] public float CoatingLengthY2OrPitch2 { get => rangeVal; set => rangeVal = value; }
        [JsonIgnore] public float CoatingWidth { get => currentLengthOfTip; set => currentLengthOfTip = value; }
        /// <summary>
        /// CorrectionDistance is a bool kept in enableSupersonic, while CorrectionRange below is a
        /// string kept in centerPointVal, so changing those fields through any other alias also
        /// changes these two.
        /// </summary>
        [JsonIgnore] public bool CorrectionDistance { get => enableSupersonic; set => enableSupersonic = value; }
        [JsonIgnore] public string CorrectionRange { get => centerPointVal; set => centerPointVal = value; }
        /// <summary>
        /// TipHeadDiameter holds text, not a number, because it shares the latticeName string
        /// store.
        /// </summary>
        [JsonIgnore] public string TipHeadDiameter { get => latticeName; set => latticeName = value; }
        /// <summary>
        /// CoatingCount and HopHeight use the two z-offset stores: the count goes in
        /// zAxisOffsetCount and the height in zAxisOffsetVal.
        /// </summary>
        [JsonIgnore] public int CoatingCount { get => zAxisOffsetCount; set => zAxisOffsetCount = value; }
        [JsonIgnore] public float HopHeight { get => zAxisOffsetVal; set => zAxisOffsetVal = value; }
        [JsonIgnore] public float CoatVelocityY { get => coatingSpeed; set => coatingSpeed = value; }
    
    }

    // Members the base Coating(CoatingMParam) versions read (MachineBase.10/.11/.8/.9.cs, MachineBase.CoatingOldPort.cs).

    // Names the NucleicAcid_1 / NucleicAcid_2 / mRNA machines read. An alias reads and writes
    // the property of the first name (one store per value); the others are values only these
    // machines take.

    // Settings the Lite200 machine (MachineLite200) reads from this parameter. A second name of a
    // value that already has a store reads and writes that store.

    // Names the T200 machine's Coating reads. ArmInfo is the shape (its last digit; below 10 the
    // path is one merged contour), the lengths are the tip's outer and inner width and the coated
    // range (GetMovePoint's outer, inner and size), the width the tip length; the correction uses
    // the ultrasonic switch, the reference point text and the distance map key (lattice name).
}
