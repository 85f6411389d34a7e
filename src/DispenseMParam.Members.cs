
/*
 * Gives DispenseMParam more names for the values it carries, so code written with different
 * parameter wordings can fill and read one object. Each [JsonIgnore] property and each Get/Is
 * method is a view over a field such as armId, xAxisVal, pAxisVal or dispenseSpeed. Several names
 * therefore share one store, and a write through any of them is seen through all the others. Every
 * other property here is an auto-property with a store of its own. Json.NET skips the [JsonIgnore]
 * views when it writes or reads the object, so a shared value never shows up in JSON under these
 * alias names.
 */
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class DispenseMParam
    {
        /// <summary>
        /// ArmIndex, ArmId and Param_CH all read and write armId, so setting ArmIndex = 2 makes
        /// ArmId and Param_CH return 2 as well.
        /// </summary>
        [JsonIgnore] public int ArmIndex { get => armId; set => armId = value; }
        /// <summary>
        /// XPos1, ParamX and GetMaterialX share xAxisVal.
        /// </summary>
        [JsonIgnore] public float XPos1 { get => xAxisVal; set => xAxisVal = value; }
        /// <summary>
        /// XPos2 is backed by yAxisVal, the store that ParamY and GetMaterialY use, so assigning
        /// XPos2 changes what ParamY returns.
        /// </summary>
        [JsonIgnore] public float XPos2 { get => yAxisVal; set => yAxisVal = value; }
        /// <summary>
        /// ZPos1, Param_DispenseZcoordinate and GetDispenseZ share zAxisVal.
        /// </summary>
        [JsonIgnore] public float ZPos1 { get => zAxisVal; set => zAxisVal = value; }
        /// <summary>
        /// ZPos2 is backed by basezAxisVal, the value GetPreparationHeight returns.
        /// </summary>
        [JsonIgnore] public float ZPos2 { get => basezAxisVal; set => basezAxisVal = value; }
        /// <summary>
        /// DispenseVolume, distance and GetDispenseVolumn all go through pAxisVal, so a volume
        /// written here is what distance reads back.
        /// </summary>
        [JsonIgnore] public float DispenseVolume { get => pAxisVal; set => pAxisVal = value; }
        /// <summary>
        /// DispenseSpeed, speed and GetPreparationVelocity share dispenseSpeed.
        /// </summary>
        [JsonIgnore] public float DispenseSpeed { get => dispenseSpeed; set => dispenseSpeed = value; }
        /// <summary>
        /// ZSpeed, Param_ZMoveSpeed and GetAspirateDownVelocity share dispenseEnterSpeed.
        /// zAxisSpeed further down is a separate auto-property and is not tied to it.
        /// </summary>
        [JsonIgnore] public float ZSpeed { get => dispenseEnterSpeed; set => dispenseEnterSpeed = value; }
        /// <summary>
        /// CleanZSpeed, Param_ZBackSpeed and GetReturnVelocity share dispenseOutSpeed.
        /// </summary>
        [JsonIgnore] public float CleanZSpeed { get => dispenseOutSpeed; set => dispenseOutSpeed = value; }
        /// <summary>
        /// From here each property has its own backing store and is written to JSON under its own
        /// name. As usual in C#, numbers start at 0, bools at false and strings and arrays at null
        /// unless an initializer says otherwise.
        /// </summary>
        public bool CheckMode { get; set; }
        public float PitchOffVolume { get; set; }
        public float PitchOffSpeed { get; set; }
        public bool Dilution { get; set; }
        public bool DilutionDispense { get; set; }
        public float DilutionVolume { get; set; }
        public bool DilutionAir { get; set; }
        public float DilutionAirVolume { get; set; }
        public bool WashDispenseMode { get; set; }
        public float WasherDispenseVolume { get; set; }
        public int WasherDispenseTimes { get; set; }
        public float WasherAspirateSpeed { get; set; }
        public float WasherDispenseSpeed { get; set; }
        public int WashSource { get; set; }
        public int WashTarget { get; set; }
        public float WasherPos1 { get; set; }
        public float WasherPos3 { get; set; }
        public float WasherPosOffset { get; set; }
        public float WasherPos2Offset { get; set; }
        public bool TracePlateMode { get; set; }
        public int PlatePosition { get; set; }
        public float PlatePosOffset { get; set; }
        public float PlateWidth { get; set; }
        public float XDistance { get; set; }
        public float YDistance { get; set; }
        public float PreAspirateZSpeed { get; set; }
        public int PreAspirateState { get; set; }
        public int DispensingState { get; set; }
        public int DispensedState { get; set; }
    

        /// <summary>
        /// This is a third name over armId, next to ArmIndex and Param_CH.
        /// </summary>
        [JsonIgnore] public int ArmId { get => armId; set => armId = value; }
        public bool IsTest { get; set; }
        /// <summary>
        /// Method, Operation and Volume start as fresh instances, so a newly built parameter holds
        /// no null here until something assigns null.
        /// </summary>
        public LiteDispenseMethod Method { get; set; } = new LiteDispenseMethod();
        public LiteDispenseOperation Operation { get; set; } = new LiteDispenseOperation();
        public string PVFFCOfileName { get; set; }
        public float S1_Z_min_distance_mm { get; set; }
        public float S1_Z_penetration_mm { get; set; }
        public float S2_Z_min_distance_mm { get; set; }
        public float S2_Z_penetration_mm { get; set; }
        public float SafeDistance { get; set; }
        public float TipWashBackPos { get; set; }
        public float TipWashPos { get; set; }
        public LiteDispenseVolume Volume { get; set; } = new LiteDispenseVolume();
        public bool confirmByZAxis { get; set; }
        public bool confirmMaterial { get; set; }
        public bool confirmZAxis { get; set; }
        public int custWellId { get; set; }
        public string dispensePVFileName { get; set; }
        /// <summary>
        /// distance is pAxisVal again (see DispenseVolume), so it holds whatever volume was set.
        /// moveDistancePos and jetDistanceMM are separate stores.
        /// </summary>
        [JsonIgnore] public float distance { get => pAxisVal; set => pAxisVal = value; }
        public bool isMoveDown { get; set; }
        public bool isMultipleDispense { get; set; }
        public float jetDistanceMM { get; set; }
        public bool knockWall { get; set; }
        public int liquidType { get; set; }
        public bool mixByHeight { get; set; }
        public float moveDistancePos { get; set; }
        public string pcFileName { get; set; }
        public int repeatNum { get; set; }
        /// <summary>
        /// speed is dispenseSpeed, shared with DispenseSpeed and GetPreparationVelocity.
        /// </summary>
        [JsonIgnore] public float speed { get => dispenseSpeed; set => dispenseSpeed = value; }
        public string surveyFileName { get; set; }
        public string trackFileName { get; set; }
        public bool useSetDistance { get; set; }
        public string volumeCompnentFileName { get; set; }
        public float zAxisSpeed { get; set; }
    

        /// <summary>
        /// ParamX and ParamY are more names over xAxisVal and yAxisVal, next to XPos1/XPos2 and
        /// GetMaterialX/GetMaterialY.
        /// </summary>
        [JsonIgnore] public float ParamX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float ParamY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public int Param_CH { get => armId; set => armId = value; }
        [JsonIgnore] public float Param_DispenseZcoordinate { get => zAxisVal; set => zAxisVal = value; }
        /// <summary>
        /// Param_DispenseMaxZcoordinate is the only name here over wellBottomzAxisVal.
        /// </summary>
        [JsonIgnore] public float Param_DispenseMaxZcoordinate { get => wellBottomzAxisVal; set => wellBottomzAxisVal = value; }
        [JsonIgnore] public float Param_ZMoveSpeed { get => dispenseEnterSpeed; set => dispenseEnterSpeed = value; }
        [JsonIgnore] public float Param_ZBackSpeed { get => dispenseOutSpeed; set => dispenseOutSpeed = value; }
        /// <summary>
        /// Both delays are ints. GetPreparationDelayTime returns beforeDispenseDelay, and
        /// GetDispenseDelayTime and DispenseDelayTime both return dispenseDelay, the field behind
        /// Param_AfterDispenseDelayTime.
        /// </summary>
        [JsonIgnore] public int Param_BeforeAbsorbOrDelayTime { get => beforeDispenseDelay; set => beforeDispenseDelay = value; }
        [JsonIgnore] public int Param_AfterDispenseDelayTime { get => dispenseDelay; set => dispenseDelay = value; }
        /// <summary>
        /// No other name here reads isSurvey or surveySpeed.
        /// </summary>
        [JsonIgnore] public bool Param_DetectionOfLiquidLevel { get => isSurvey; set => isSurvey = value; }
        [JsonIgnore] public float Param_DetectionLiquidLevelSpeed { get => surveySpeed; set => surveySpeed = value; }
        /// <summary>
        /// Param_LiquidHeight is wellzAxisVal, the same value GetDispenseY returns.
        /// </summary>
        [JsonIgnore] public float Param_LiquidHeight { get => wellzAxisVal; set => wellzAxisVal = value; }
        /// <summary>
        /// The drop-tip names sit on the knock fields: enable on isKnockWall, direction on
        /// knockDirection, distance on knockWellxOryAxisVal, back-off speed on knockSpeed and the
        /// delay on knockWallDelay.
        /// </summary>
        [JsonIgnore] public bool Param_DropTip_IsEnabled { get => isKnockWall; set => isKnockWall = value; }
        [JsonIgnore] public int Param_DropTip_Direction { get => knockDirection; set => knockDirection = value; }
        [JsonIgnore] public float Param_DropTipDistance { get => knockWellxOryAxisVal; set => knockWellxOryAxisVal = value; }
        [JsonIgnore] public float Param_BackOffSpeed { get => knockSpeed; set => knockSpeed = value; }
        [JsonIgnore] public int Param_DropTipDelayAfterPipetteDrops { get => knockWallDelay; set => knockWallDelay = value; }
        /// <summary>
        /// Param_BackOffValue has its own store, unlike Param_BackOffSpeed above, which is
        /// knockSpeed.
        /// </summary>
        public float Param_BackOffValue { get; set; }
        public bool Param_MixAspirateHeight_IsEnabled { get; set; }
        public float Param_MixAspirateHeight { get; set; }
        public bool Param_BackSeek_IsEnabled { get; set; }
        /// <summary>
        /// The BackSeek arrays have no initializer and stay null until assigned. Nothing in this
        /// class ties their lengths to each other or to Param_BackSeek_Step.
        /// </summary>
        public int Param_BackSeek_Step { get; set; }
        public int[] Param_BackSeek_BeginPoints { get; set; }
        public int[] Param_BackSeek_EndPoints { get; set; }
        public float[] Param_BackSeek_SeekIntervals { get; set; }
        public float[] Param_BackSeek_EndIntervals { get; set; }
        public float[] Param_BackSeek_IndentationValues { get; set; }
        public float[] Param_BackSeek_MovementOffsets { get; set; }
        public float[] Param_BackSeek_DispenseIndentationValues { get; set; }
        public float[] Param_BackSeek_DispenseMovementOffsets { get; set; }
        /// <summary>
        /// The scalar and array forms, such as Param_BackSeek_HAspirationInterval and
        /// Param_BackSeek_HAspirationIntervals, are separate properties, so setting one leaves the
        /// other unchanged.
        /// </summary>
        public float Param_BackSeek_AspirationDistance { get; set; }
        public float Param_BackSeek_HAspirationInterval { get; set; }
        public float Param_BackSeek_SeekHeight { get; set; }
        public float[] Param_BackSeek_HAspirationIntervals { get; set; }
        public float[] Param_BackSeek_SeekHeights { get; set; }
        public float Param_DistanceOfCollision { get; set; }
        public float Param_LiquidSafeHeight { get; set; }
        public float Param_DetectionDistance { get; set; }
        public int Param_WhichCapacityOfDetectionLiquidLevelDetector { get; set; }
        public bool Param_StartSafeHeight_IsEnabled { get; set; }
        public float Param_StartSafeHeight { get; set; }
        public float Param_StartLiquidSafeHeight { get; set; }
        public bool Param_Strong { get; set; }
        public bool Param_IsInvalidPosition { get; set; }
        public int Param_BackSeek_Direction { get; set; }
        public int Param_BackSeek_SeekAfterDispenseDirection { get; set; }
        public bool Param_BackSeek_IsSLAD { get; set; }
        public float Param_BackSeek_SeekStep { get; set; }
        public int Param_BackSeek_SeekNum { get; set; }
        public float Param_BackSeek_IntervalCoordinate { get; set; }
        public float Param_BackSeek_SeekIntervalTime { get; set; }
        public float Param_BackSeek_SeekNum_AfterDispense { get; set; }
        public float Param_BackSeek_HDropIntervalZcoordinate { get; set; }
        public float Param_BackSeek_HAspirationIntervalZcoordinate { get; set; }
    
    

        public int ActionId { get; set; }
        /// <summary>Z level the aspirate stroke of a mix starts from: 1 liquid surface, 2 well bottom.</summary>
        public int AspMoveLevel { get; set; }
        /// <summary>
        /// Each scalar mix setting has an array twin with its own store (AspMoveDist and
        /// AspMoveDists, AspLldDepth and AspLldDepths, and so on), and a write to one is not
        /// reflected in the other.
        /// </summary>
        public float AspMoveDist { get; set; }
        public int DispMoveLevel { get; set; }
        public float DispMoveDist { get; set; }
        /// <summary>
        /// The array forms start empty rather than null, so Length reads 0 until they are filled.
        /// </summary>
        public int[] AspMoveLevels { get; set; } = new int[0];
        public float[] AspMoveDists { get; set; } = new float[0];
        public int[] DispMoveLevels { get; set; } = new int[0];
        public float[] DispMoveDists { get; set; } = new float[0];
        public float AspLldDepth { get; set; }
        public float[] AspLldDepths { get; set; } = new float[0];
        public float DispLldDepth { get; set; }
        public float[] DispLldDepths { get; set; } = new float[0];
        /// <summary>
        /// These three default to 1 rather than 0, so a new object starts with 1 for each, and JSON
        /// that leaves them out keeps that 1.
        /// </summary>
        public float CommonAspStepWithoutAirDepth { get; set; } = 1;
        public float ComplexAspStepWithoutAirDepth { get; set; } = 1;
        public float LldAspratePosMaxOffSetZ { get; set; } = 1;
        public float SXEndZAxisPos { get; set; }
        public float MixDepositVol { get; set; }
        public bool IsEnableFirstContainer { get; set; }
        public float FirstContainerOffsetVol { get; set; }
        public bool IsEnableSecondContainer { get; set; }
        public float SecondContainerOffsetVol { get; set; }
        public bool IsMixSwing { get; set; }
        public int SwingPosCount { get; set; }
        /// <summary>
        /// The swing percentage arrays start empty. SwingPosCount is a separate value that nothing
        /// here keeps in step with their lengths.
        /// </summary>
        public float[] AspSwingXPercents { get; set; } = new float[0];
        public float[] AspSwingYPercents { get; set; } = new float[0];
        public float[] DispSwingXPercents { get; set; } = new float[0];
        public float[] DispSwingYPercents { get; set; } = new float[0];
        public bool IsPickUpPressureTest { get; set; }
        public float PickUpPressureTestLeakVol { get; set; }
        public int PickUpPressureTestPrepareDelay { get; set; }
        public int PickUpPressureTestDelay { get; set; }
        public bool IsProcessRowCol { get; set; }
        /// <summary>Skips the out-of-range (kongfu) check of the tip volume.</summary>
        public bool IsDisableOutofKongfu { get; set; }
    
    

        /// <summary>
        /// These are plain stores that the Get methods below return unchanged.
        /// </summary>
        public float DotSpace { get; set; }
        public float SafeB { get; set; }
        public int EyeNum { get; set; }
        public float EtalonHeight { get; set; }
        public float EtalonZ { get; set; }
        public float EtalonVelocity { get; set; }
        public float EtalonPressure { get; set; }
        public float ATipVolume { get; set; }
        public float BTipVolume { get; set; }
        public float AspirateDownZ { get; set; }
        public float EjectTipPosZ { get; set; }
        public float PreAspirateSpeedValue { get; set; }
        public bool DispenseJump { get; set; }

        /// <summary>
        /// Each Get/Is method returns the member after =&gt; with no conversion, so GetMaterialX()
        /// always equals XPos1 and ParamX.
        /// </summary>
        public float GetMaterialX() => xAxisVal;
        public float GetMaterialY() => yAxisVal;
        public float GetDispenseZ() => zAxisVal;
        public float GetPreparationHeight() => basezAxisVal;
        /// <summary>
        /// GetDispenseVolumn returns pAxisVal, the same number as DispenseVolume and distance.
        /// </summary>
        public float GetDispenseVolumn() => pAxisVal;
        public float GetAspirateDownVelocity() => dispenseEnterSpeed;
        public float GetPreparationVelocity() => dispenseSpeed;
        public float GetReturnVelocity() => dispenseOutSpeed;
        public int GetDispenseDelayTime() => dispenseDelay;
        public int GetPreparationDelayTime() => beforeDispenseDelay;
        /// <summary>
        /// GetPreAspirateVolumn and GetAspirateVolumn return beforeAirpAxisVal and
        /// afterAirpAxisVal, which no property here exposes.
        /// </summary>
        public float GetPreAspirateVolumn() => beforeAirpAxisVal;
        public float GetAspirateVolumn() => afterAirpAxisVal;
        /// <summary>
        /// The dot count and dot volume come from mixCount and mixvolume.
        /// </summary>
        public int GetDotNum() => mixCount;
        public float GetDotVolumn() => mixvolume;
        public float GetDotSpace() => DotSpace;
        public int GetEyeNum() => EyeNum;
        public float GetSafeB() => SafeB;
        /// <summary>
        /// The A/B directions are ints from mixAspiratePositionValue and mixDispensePositionValue,
        /// and the A/B volumes come from mixAspirateDistance and mixDispenseDistance.
        /// </summary>
        public int GetADirection() => mixAspiratePositionValue;
        public int GetBDirection() => mixDispensePositionValue;
        public float GetAVolumn() => mixAspirateDistance;
        public float GetBVolumn() => mixDispenseDistance;
        /// <summary>
        /// GetDispenseY returns wellzAxisVal, the store behind Param_LiquidHeight, not yAxisVal.
        /// </summary>
        public float GetDispenseY() => wellzAxisVal;
        public float GetEtalonHeight() => EtalonHeight;
        public float GetEtalonZ() => EtalonZ;
        public float GetEtalonVelocity() => EtalonVelocity;
        public float GetEtalonPressure() => EtalonPressure;
        public float GetATipVolume() => ATipVolume;
        public float GetBTipVolume() => BTipVolume;
        public float GetAspirateDownZ() => AspirateDownZ;
        public float GetEjectTipPosZ() => EjectTipPosZ;
        /// <summary>
        /// IsMustDispenseY, GetDispenseDirection and GetDistanceDispenseOut read isMixFollowup,
        /// followupType and followupDistance.
        /// </summary>
        public bool IsMustDispenseY() => isMixFollowup;
        public int GetDispenseDirection() => followupType;
        public float GetDistanceDispenseOut() => followupDistance;
        public bool IsDispenseJump() => DispenseJump;
        /// <summary>
        /// PreAspirateDelayTime reads beforeAirDelay. PreAspirateSpeed returns the
        /// PreAspirateSpeedValue property, so set that property to change it.
        /// </summary>
        public int PreAspirateDelayTime() => beforeAirDelay;
        public float PreAspirateSpeed() => PreAspirateSpeedValue;
        /// <summary>
        /// This returns the same dispenseDelay as GetDispenseDelayTime, under a second name.
        /// </summary>
        public int DispenseDelayTime() => dispenseDelay;
    
    }

    // Names the MITAFEN Dispense reads. A second name reads and writes the property of the first
    // name (one store per value); the others (dilution, washer, plate tracing) are values only this
    // machine takes.

    // Settings the Lite machine (MachineLite) reads from this parameter. A second name of a value
    // that already has a store reads and writes that store.

    // Names the NucleicAcid_1 / NucleicAcid_2 / mRNA machines read. An alias reads and writes
    // the property of the first name (one store per value); the others are values only these
    // machines take.

    // Settings the Lite200 machine's dispense (MachineLite200.Dispense) reads from this parameter.

    // What the T200 machine's Dispense (a glue dot) reads. The material (aspirate) point is x/y, the
    // dispense height z, the preparation height base z, the dispense volume p; velocities: down =
    // enter, preparation = dispense speed, return = out; delays: dispense and before-dispense; the
    // pre-aspirate / aspirate volumes are the air before / after; the dot: count = mix count, volume
    // = mix volume; the A/B strokes: direction = mix aspirate/dispense position, offset = their
    // distances, from the dispense-Y height (well z); the continuation stroke: on = mix follow-up,
    // direction = follow-up type, distance = follow-up distance. The needle check (etalon) values,
    // the dot spacing, the B safe position and the eye count have no first name.
}
