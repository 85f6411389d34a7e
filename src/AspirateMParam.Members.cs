
/*
 * Gives AspirateMParam many names for one set of settings. Each [JsonIgnore] property reads and
 * writes a single store such as armId, xAxisVal, zAxisVal or pAxisVal, so a value set under one
 * name shows under every other name tied to that store. The plain auto-properties each hold a
 * value of their own, even where a name looks like an alias. Json.NET skips [JsonIgnore] members,
 * so a parameter file that Program.Run turns into this type with ToObject fills nothing through an
 * alias key. JsonConvert output, as Print writes it, likewise leaves the aliases out.
 */
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class AspirateMParam
    {
        /// <summary>
        /// MNum and ArmId are both armId; writing either changes the other.
        /// </summary>
        [JsonIgnore] public int MNum { get => armId; set => armId = value; }
        /// <summary>
        /// ZSafe, ZPos and StartTipUpDownZ share basezAxisVal. SafeZ, further down, is a separate
        /// auto-property and does not follow them.
        /// </summary>
        [JsonIgnore] public float ZSafe { get => basezAxisVal; set => basezAxisVal = value; }
        /// <summary>
        /// ZStart, ZAxis, AspirateZPos, EmptyLiquidHeigth and AspirateZ all share zAxisVal. For
        /// example, ZStart = 12 makes AspirateZ and ZAxis read 12. That store is not basezAxisVal,
        /// so ZPos stays as it was.
        /// </summary>
        [JsonIgnore] public float ZStart { get => zAxisVal; set => zAxisVal = value; }
        /// <summary>
        /// LiquidLevel, TubeTopZPos, LiquidHeigth and LiquidLevelZ share wellzAxisVal, so the
        /// tube-top height and the liquid level are one value. DetectedLiquidLevel is held apart
        /// from it.
        /// </summary>
        [JsonIgnore] public float LiquidLevel { get => wellzAxisVal; set => wellzAxisVal = value; }
        /// <summary>
        /// BottomZ, TubeBottomZPos and JiuGujiaDownHeigth share wellBottomzAxisVal. The
        /// auto-property TubeBottomZ is separate and is not changed by them.
        /// </summary>
        [JsonIgnore] public float BottomZ { get => wellBottomzAxisVal; set => wellBottomzAxisVal = value; }
        /// <summary>
        /// The leading air gap has three stores: isBeforeAir, beforeAirpAxisVal and beforeAirDelay.
        /// IsAirGapBefore, IsAspirateBeforeAir, OpenLeadingAir and their volume and delay names
        /// reach the same three stores. AspAirGapVol and its neighbours do not.
        /// </summary>
        [JsonIgnore] public bool IsLeadingAirGap { get => isBeforeAir; set => isBeforeAir = value; }
        [JsonIgnore] public float LeadingAirGap { get => beforeAirpAxisVal; set => beforeAirpAxisVal = value; }
        [JsonIgnore] public int LeadingAirGapDelay { get => beforeAirDelay; set => beforeAirDelay = value; }
        /// <summary>
        /// The trailing air gap uses isAfterAir, afterAirpAxisVal and afterAirDelay, which
        /// IsAirGapAfter, OpenTrailingAir and the other trailing names also reach.
        /// IsAspirateAfterAir and AspirateAfterAirHeigth give the flag and volume, but that group
        /// has no delay name.
        /// </summary>
        [JsonIgnore] public bool IsTrailingAirGap { get => isAfterAir; set => isAfterAir = value; }
        [JsonIgnore] public float TrailingAirGap { get => afterAirpAxisVal; set => afterAirpAxisVal = value; }
        [JsonIgnore] public int TrailingAirGapDelay { get => afterAirDelay; set => afterAirDelay = value; }
        /// <summary>
        /// IsReleaseVolume and ReleaseVolume use isIncLiquidAfter and IncLiquidAfterpAxisVal. The
        /// conditioning-volume, after-liquid and extra-volume names use the same two stores.
        /// </summary>
        [JsonIgnore] public bool IsReleaseVolume { get => isIncLiquidAfter; set => isIncLiquidAfter = value; }
        [JsonIgnore] public float ReleaseVolume { get => IncLiquidAfterpAxisVal; set => IncLiquidAfterpAxisVal = value; }
        /// <summary>
        /// TipSpeed shares aspirateSpeed with speed, TransportSpeed and AspSpeed. TipAcc shares
        /// aspirateAcceleration with ZMoveSpeed, AspAcc and AspirateAcceleration. TipDec shares
        /// aspirateDeceleration with EndSpeed, AspDec and AspirateDeceleration. Setting ZMoveSpeed
        /// = 50 therefore makes TipAcc read 50.
        /// </summary>
        [JsonIgnore] public float TipSpeed { get => aspirateSpeed; set => aspirateSpeed = value; }
        [JsonIgnore] public float TipAcc { get => aspirateAcceleration; set => aspirateAcceleration = value; }
        [JsonIgnore] public float TipDec { get => aspirateDeceleration; set => aspirateDeceleration = value; }
        /// <summary>
        /// ZSpeed, MoveSpeed, AspirateSpeed and ZDownSpeed share aspirateEnterSpeed, which is not
        /// aspirateSpeed. Setting AspirateSpeed = 3 leaves TipSpeed and speed unchanged.
        /// </summary>
        [JsonIgnore] public float ZSpeed { get => aspirateEnterSpeed; set => aspirateEnterSpeed = value; }
        /// <summary>
        /// ZFastSpeed, ZUpSpeed and ZMoveSpeedAfterPumpingLiquid share aspirateOutSpeed.
        /// </summary>
        [JsonIgnore] public float ZFastSpeed { get => aspirateOutSpeed; set => aspirateOutSpeed = value; }
        /// <summary>
        /// beforeAspirateDelay has no other name among these properties. It is a separate wait from
        /// aspirateDelay (DelayTime, AspirateDelay, AspirateWaitTime) and from afterAspirateDelay.
        /// </summary>
        [JsonIgnore] public int AspirateBeforeDelay { get => beforeAspirateDelay; set => beforeAspirateDelay = value; }
        /// <summary>
        /// IsDetectLLI shares isSurvey with IsMeniscusDetect and IsLiqDetect. LLISpeed shares
        /// surveySpeed with MeniscusDetectSpeed and LiqDetectSpeed. The start, end, retry and
        /// fail-handling stores have only the LLI names.
        /// </summary>
        [JsonIgnore] public bool IsDetectLLI { get => isSurvey; set => isSurvey = value; }
        [JsonIgnore] public float LLIStartZ { get => surveyInitzVal; set => surveyInitzVal = value; }
        [JsonIgnore] public float LLIEndZ { get => surveyMaxzVal; set => surveyMaxzVal = value; }
        [JsonIgnore] public float LLISpeed { get => surveySpeed; set => surveySpeed = value; }
        [JsonIgnore] public int LLIRetryCount { get => surveyRetryCount; set => surveyRetryCount = value; }
        [JsonIgnore] public int LLIFailSelect { get => surveyFailHandleType; set => surveyFailHandleType = value; }
        /// <summary>
        /// sectionalArea has no other name here.
        /// </summary>
        [JsonIgnore] public float ZAspRatio { get => sectionalArea; set => sectionalArea = value; }
        /// <summary>
        /// isMixFollowup is reached only through IsMixFollow. MixReferenceZ shares mixzAxisVal with
        /// JiuGujiaUpHeigth.
        /// </summary>
        [JsonIgnore] public bool IsMixFollow { get => isMixFollowup; set => isMixFollowup = value; }
        [JsonIgnore] public float MixReferenceZ { get => mixzAxisVal; set => mixzAxisVal = value; }
        /// <summary>
        /// mixAspirateSpeed is also JiuGujiaAspirateSpeed and MixAspSpeed. mixDispenseSpeed is also
        /// JiuGujiaDispenseSpeed and MixDispSpeed.
        /// </summary>
        [JsonIgnore] public float MixAspirateSpeed { get => mixAspirateSpeed; set => mixAspirateSpeed = value; }
        [JsonIgnore] public float MixDispenseSpeed { get => mixDispenseSpeed; set => mixDispenseSpeed = value; }
        /// <summary>
        /// mixAspirateDistance is also MixAspirateHeight, EveryMove, MixAspOffset and
        /// MixAspirateDistance. The dispense side mirrors this with mixDispenseDistance.
        /// </summary>
        [JsonIgnore] public float MixAspirateOffset { get => mixAspirateDistance; set => mixAspirateDistance = value; }
        [JsonIgnore] public float MixDispenseOffset { get => mixDispenseDistance; set => mixDispenseDistance = value; }
        /// <summary>
        /// mixAspiratePositionValue is also MixAspirateZType, Direction and MixAspRefType.
        /// mixDispensePositionValue is also MixDispenseZType, Direction2 and MixDispRefType.
        /// </summary>
        [JsonIgnore] public int MixAspirateDirection { get => mixAspiratePositionValue; set => mixAspiratePositionValue = value; }
        [JsonIgnore] public int MixDispenseDirection { get => mixDispensePositionValue; set => mixDispensePositionValue = value; }
        /// <summary>
        /// The shake, touch-wall, horizontal and after-liquid names all share the knock-wall
        /// stores: isKnockWall, knockDirection, knockSpeed, knockWallDelay and
        /// knockWellxOryAxisVal. For example, IsShake = true with ShakeDirection = 0 makes
        /// InvalidDirection true, while ShakeDirection = 3 makes it false.
        /// </summary>
        [JsonIgnore] public bool IsShake { get => isKnockWall; set => isKnockWall = value; }
        [JsonIgnore] public int ShakeDirection { get => knockDirection; set => knockDirection = value; }
        [JsonIgnore] public float ShakeSpeed { get => knockSpeed; set => knockSpeed = value; }
        [JsonIgnore] public int ShakeDelay { get => knockWallDelay; set => knockWallDelay = value; }
        [JsonIgnore] public float ShakeDistance { get => knockWellxOryAxisVal; set => knockWellxOryAxisVal = value; }
        /// <summary>
        /// These three are values of their own, so Json.NET reads and writes them under these
        /// names.
        /// </summary>
        public float ShakeAmplitude { get; set; }
        public float ShakeXRatio { get; set; }
        public float ShakeYRatio { get; set; }
        /// <summary>The liquid level the interface search found (written by Aspirate).</summary>
        public float DetectedLiquidLevel { get; set; }
    

        /// <summary>
        /// From here on, the properties without [JsonIgnore] each keep a separate value that a
        /// parameter file can set by name. Any the file leaves out stay at zero, false or null.
        /// XAxis, YAxis, ZAxis, distance and speed, in this block, are aliases.
        /// </summary>
        public float Bais { get; set; }
        public int Dir { get; set; }
        public bool EnableLeuveOutFactor { get; set; }
        public bool EnableLiquidLevelDown { get; set; }
        public bool EnableTraceBack { get; set; }
        public bool EnableXBefSuckWaste { get; set; }
        public bool EnableYAxisSwitch { get; set; }
        public bool EnableYBefSuckWaste { get; set; }
        public bool EnableZAxisSwitch { get; set; }
        public bool EnableZBefSuckQuit { get; set; }
        public bool EnableZBefSuckWaste { get; set; }
        public float EndZ { get; set; }
        public string FFCOvolumeFileName { get; set; }
        public float FinalSpeed { get; set; }
        public float LeuveOutFactor { get; set; }
        public float LiquidLevelDown { get; set; }
        public int LiquidfaceTraceBackDir { get; set; }
        public float LiquidfaceTraceDis { get; set; }
        public float PostAirSuckVolume { get; set; }
        public float PreAirSuckVolume { get; set; }
        public float Reserve { get; set; }
        public bool S605 { get; set; }
        public float StartZ { get; set; }
        public float SuckVolume { get; set; }
        public float SuckZDownVolume { get; set; }
        public int TraceBackDir { get; set; }
        public int TraceCount { get; set; }
        public float TraceDistance { get; set; }
        /// <summary>
        /// XAxis, XPos, ContainerX, PosX and ArmX share xAxisVal. XBefSuckWaste is a separate
        /// value.
        /// </summary>
        [JsonIgnore] public float XAxis { get => xAxisVal; set => xAxisVal = value; }
        public float XBefSuckWaste { get; set; }
        /// <summary>
        /// YAxis, YPos, ContainerY, PosY and ArmY share yAxisVal.
        /// </summary>
        [JsonIgnore] public float YAxis { get => yAxisVal; set => yAxisVal = value; }
        public float YBefSuckWaste { get; set; }
        public float ZAfterSuckWaste { get; set; }
        [JsonIgnore] public float ZAxis { get => zAxisVal; set => zAxisVal = value; }
        public float ZAxisSwitchSpeed { get; set; }
        public float ZAxisSwitchVal { get; set; }
        public float ZBefSuckQuit { get; set; }
        public float ZBefSuckWaste { get; set; }
        public bool ZupAfterSuckWaste { get; set; }
        public float ZupDistance { get; set; }
        public int ZupType { get; set; }
        public string bubbleFileName { get; set; }
        public float cleanOutputVolume { get; set; }
        /// <summary>
        /// distance, Volume, AspirateVolume and AspirateVol all share pAxisVal. The lowercase name
        /// is one of the aliases.
        /// </summary>
        [JsonIgnore] public float distance { get => pAxisVal; set => pAxisVal = value; }
        public bool firstBubbleDetection { get; set; }
        public string firstDetectionFileName { get; set; }
        public float firstLevelDistance { get; set; }
        [JsonIgnore] public float speed { get => aspirateSpeed; set => aspirateSpeed = value; }
        public string trackFileName { get; set; }
        public float wellBottomSafeDistance { get; set; }
    

        /// <summary>
        /// XPos and YPos are the same well point as XAxis and YAxis. ZPos maps to basezAxisVal
        /// while AspirateZPos maps to zAxisVal, so the two Z names are different heights.
        /// </summary>
        [JsonIgnore] public float XPos { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float YPos { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float ZPos { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float AspirateZPos { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float Volume { get => pAxisVal; set => pAxisVal = value; }
        /// <summary>
        /// The mix stores are mixvolume, mixCount, isMix, isMultiPointMix and multiPointMixCount.
        /// JiuGujia*, MixVol, MixCycles, OpenMix, MixIndex, IsMltMix and MltMixCount reach the same
        /// stores.
        /// </summary>
        [JsonIgnore] public float MixVolume { get => mixvolume; set => mixvolume = value; }
        [JsonIgnore] public int MixCount { get => mixCount; set => mixCount = value; }
        [JsonIgnore] public bool IsMix { get => isMix; set => isMix = value; }
        [JsonIgnore] public bool IsMultiPointMix { get => isMultiPointMix; set => isMultiPointMix = value; }
        [JsonIgnore] public int MixPointCount { get => multiPointMixCount; set => multiPointMixCount = value; }
        [JsonIgnore] public float AirGapBefore { get => beforeAirpAxisVal; set => beforeAirpAxisVal = value; }
        [JsonIgnore] public bool IsAirGapBefore { get => isBeforeAir; set => isBeforeAir = value; }
        [JsonIgnore] public int AirGapBeforeDelay { get => beforeAirDelay; set => beforeAirDelay = value; }
        [JsonIgnore] public float AirGapAfter { get => afterAirpAxisVal; set => afterAirpAxisVal = value; }
        [JsonIgnore] public bool IsAirGapAfter { get => isAfterAir; set => isAfterAir = value; }
        [JsonIgnore] public int AirGapAfterDelay { get => afterAirDelay; set => afterAirDelay = value; }
        /// <summary>
        /// ExcessVolume and IsExcessVolume use IncLiquidBeforepAxisVal and isIncLiquidBefore, which
        /// are shared with the before-liquid names and OpenExcessVolume. ExcessVol and IsExcessVol
        /// are separate values.
        /// </summary>
        [JsonIgnore] public float ExcessVolume { get => IncLiquidBeforepAxisVal; set => IncLiquidBeforepAxisVal = value; }
        [JsonIgnore] public bool IsExcessVolume { get => isIncLiquidBefore; set => isIncLiquidBefore = value; }
        [JsonIgnore] public float ConditioningVolume { get => IncLiquidAfterpAxisVal; set => IncLiquidAfterpAxisVal = value; }
        [JsonIgnore] public bool IsConditioningVolume { get => isIncLiquidAfter; set => isIncLiquidAfter = value; }
        /// <summary>
        /// DelayTimeZ and AfterAspirateWaitTime share afterAspirateDelay.
        /// </summary>
        [JsonIgnore] public int DelayTime { get => aspirateDelay; set => aspirateDelay = value; }
        [JsonIgnore] public int DelayTimeZ { get => afterAspirateDelay; set => afterAspirateDelay = value; }
        /// <summary>
        /// wellDiameter has no other name here.
        /// </summary>
        [JsonIgnore] public float HoleDiameter { get => wellDiameter; set => wellDiameter = value; }
        [JsonIgnore] public bool IsTouchWall { get => isKnockWall; set => isKnockWall = value; }
        [JsonIgnore] public int TouchWallDirection { get => knockDirection; set => knockDirection = value; }
        [JsonIgnore] public float TouchWallDistance { get => knockWellxOryAxisVal; set => knockWellxOryAxisVal = value; }
        [JsonIgnore] public float TouchWallSpeed { get => knockSpeed; set => knockSpeed = value; }
        [JsonIgnore] public int TouchWallDelay { get => knockWallDelay; set => knockWallDelay = value; }
        [JsonIgnore] public bool IsMeniscusDetect { get => isSurvey; set => isSurvey = value; }
        [JsonIgnore] public float MeniscusDetectSpeed { get => surveySpeed; set => surveySpeed = value; }
        [JsonIgnore] public float MoveSpeed { get => aspirateEnterSpeed; set => aspirateEnterSpeed = value; }
        [JsonIgnore] public float ZUpSpeed { get => aspirateOutSpeed; set => aspirateOutSpeed = value; }
        /// <summary>
        /// Setting TubeTopZPos also sets LiquidLevel and LiquidLevelZ, and TubeBottomZPos also sets
        /// BottomZ. Both share a store with the liquid-level names.
        /// </summary>
        [JsonIgnore] public float TubeTopZPos { get => wellzAxisVal; set => wellzAxisVal = value; }
        [JsonIgnore] public float TubeBottomZPos { get => wellBottomzAxisVal; set => wellBottomzAxisVal = value; }
        /// <summary>
        /// tipVolume is also TipMaxVol.
        /// </summary>
        [JsonIgnore] public float TipMaxVolume { get => tipVolume; set => tipVolume = value; }
        [JsonIgnore] public float MixAspirateHeight { get => mixAspirateDistance; set => mixAspirateDistance = value; }
        [JsonIgnore] public float MixDispenseHeight { get => mixDispenseDistance; set => mixDispenseDistance = value; }
        [JsonIgnore] public int MixAspirateZType { get => mixAspiratePositionValue; set => mixAspiratePositionValue = value; }
        [JsonIgnore] public int MixDispenseZType { get => mixDispensePositionValue; set => mixDispensePositionValue = value; }
        /// <summary>
        /// The getters return the stored array itself, so changing an element through
        /// MixAspirateHeights is seen through the same store. These arrays are null until something
        /// sets them. The MltMix* arrays are separate arrays.
        /// </summary>
        [JsonIgnore] public float[] MixAspirateHeights { get => multiPointMixAspirateDistance; set => multiPointMixAspirateDistance = value; }
        [JsonIgnore] public float[] MixDispenseHeights { get => multiPointMixDispenseDistance; set => multiPointMixDispenseDistance = value; }
        [JsonIgnore] public int[] MixAspirateZTypes { get => multiPointMixAspiratePositionValue; set => multiPointMixAspiratePositionValue = value; }
        [JsonIgnore] public int[] MixDispenseZTypes { get => multiPointMixDispensePositionValue; set => multiPointMixDispensePositionValue = value; }
        [JsonIgnore] public float[] MixAspirateXRatios { get => multiPointMixAspirateXAxisOffsetVal; set => multiPointMixAspirateXAxisOffsetVal = value; }
        [JsonIgnore] public float[] MixAspirateYRatios { get => multiPointMixAspirateYAxisOffsetVal; set => multiPointMixAspirateYAxisOffsetVal = value; }
        [JsonIgnore] public float[] MixDispenseXRatios { get => multiPointMixDispenseXAxisOffsetVal; set => multiPointMixDispenseXAxisOffsetVal = value; }
        [JsonIgnore] public float[] MixDispenseYRatios { get => multiPointMixDispenseYAxisOffsetVal; set => multiPointMixDispenseYAxisOffsetVal = value; }
        /// <summary>
        /// Plain values of their own, with no alias.
        /// </summary>
        public float RetractHeight { get; set; }
        public int MeniscusDetectSensitivity { get; set; }
        public float MeniscusDetectDistance { get; set; }
        public float MeniscusDetectAccelerate { get; set; }
        public int MeniscusDetectDelay { get; set; }
        public int MeniscusDetectMode { get; set; }
        public float MixAspirateTipPos { get; set; }
        public float MixDispenseTipPos { get; set; }
        public float[] MixAspirateTipPositions { get; set; }
        public float[] MixDispenseTipPositions { get; set; }
        public float TipStartPos { get; set; }
        public float TipStartSpeed { get; set; }
        public float TipStartAccelerate { get; set; }
        public bool IsSuckIntercept { get; set; }
    

        /// <summary>
        /// The names from here to EveryMove2 all map onto stores that names above also use. No new
        /// value is held here.
        /// </summary>
        [JsonIgnore] public int ArmId { get => armId; set => armId = value; }
        [JsonIgnore] public float ContainerX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float ContainerY { get => yAxisVal; set => yAxisVal = value; }
        /// <summary>
        /// EmptyLiquidHeigth is zAxisVal, the aspirate height. LiquidHeigth is wellzAxisVal, the
        /// same store as LiquidLevel.
        /// </summary>
        [JsonIgnore] public float EmptyLiquidHeigth { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float LiquidHeigth { get => wellzAxisVal; set => wellzAxisVal = value; }
        [JsonIgnore] public float AspirateVolume { get => pAxisVal; set => pAxisVal = value; }
        /// <summary>
        /// These do not line up with the stores their names suggest. TransportSpeed is
        /// aspirateSpeed, ZMoveSpeed is aspirateAcceleration, EndSpeed is aspirateDeceleration,
        /// AspirateSpeed is aspirateEnterSpeed, and ZMoveSpeedAfterPumpingLiquid is
        /// aspirateOutSpeed.
        /// </summary>
        [JsonIgnore] public float TransportSpeed { get => aspirateSpeed; set => aspirateSpeed = value; }
        [JsonIgnore] public float ZMoveSpeed { get => aspirateAcceleration; set => aspirateAcceleration = value; }
        [JsonIgnore] public float EndSpeed { get => aspirateDeceleration; set => aspirateDeceleration = value; }
        [JsonIgnore] public float AspirateSpeed { get => aspirateEnterSpeed; set => aspirateEnterSpeed = value; }
        [JsonIgnore] public float ZMoveSpeedAfterPumpingLiquid { get => aspirateOutSpeed; set => aspirateOutSpeed = value; }
        [JsonIgnore] public int AspirateDelay { get => aspirateDelay; set => aspirateDelay = value; }
        [JsonIgnore] public bool IsAspirateBeforeAir { get => isBeforeAir; set => isBeforeAir = value; }
        [JsonIgnore] public float AspirateBeforeAirHeigth { get => beforeAirpAxisVal; set => beforeAirpAxisVal = value; }
        [JsonIgnore] public int AspirateBeforeAirDelay { get => beforeAirDelay; set => beforeAirDelay = value; }
        [JsonIgnore] public bool IsAspirateAfterAir { get => isAfterAir; set => isAfterAir = value; }
        [JsonIgnore] public float AspirateAfterAirHeigth { get => afterAirpAxisVal; set => afterAirpAxisVal = value; }
        [JsonIgnore] public bool IsAspirateBeforeLiquid { get => isIncLiquidBefore; set => isIncLiquidBefore = value; }
        [JsonIgnore] public float AspirateBeforeLiquidHeigth { get => IncLiquidBeforepAxisVal; set => IncLiquidBeforepAxisVal = value; }
        [JsonIgnore] public bool IsAspirateAfterLiquid { get => isIncLiquidAfter; set => isIncLiquidAfter = value; }
        [JsonIgnore] public float AspirateAfterLiquidHeigth { get => IncLiquidAfterpAxisVal; set => IncLiquidAfterpAxisVal = value; }
        /// <summary>
        /// The horizontal settings are the knock-wall stores, the same ones as IsShake and
        /// IsTouchWall.
        /// </summary>
        [JsonIgnore] public bool IsHorizontal { get => isKnockWall; set => isKnockWall = value; }
        [JsonIgnore] public int HorizontalDirection { get => knockDirection; set => knockDirection = value; }
        [JsonIgnore] public float HorizontalDistance { get => knockWellxOryAxisVal; set => knockWellxOryAxisVal = value; }
        [JsonIgnore] public float HorizontalSpeed { get => knockSpeed; set => knockSpeed = value; }
        [JsonIgnore] public int HorizontalDelay { get => knockWallDelay; set => knockWallDelay = value; }
        /// <summary>
        /// JiuGujia, JiuGujiaNum and JiuGujiaVolume are isMix, mixCount and mixvolume.
        /// JiuGujiaDownHeigth writes wellBottomzAxisVal, so setting it also moves BottomZ.
        /// </summary>
        [JsonIgnore] public bool JiuGujia { get => isMix; set => isMix = value; }
        [JsonIgnore] public int JiuGujiaNum { get => mixCount; set => mixCount = value; }
        [JsonIgnore] public float JiuGujiaVolume { get => mixvolume; set => mixvolume = value; }
        [JsonIgnore] public float JiuGujiaAspirateSpeed { get => mixAspirateSpeed; set => mixAspirateSpeed = value; }
        [JsonIgnore] public float JiuGujiaDispenseSpeed { get => mixDispenseSpeed; set => mixDispenseSpeed = value; }
        [JsonIgnore] public float JiuGujiaUpHeigth { get => mixzAxisVal; set => mixzAxisVal = value; }
        [JsonIgnore] public float JiuGujiaDownHeigth { get => wellBottomzAxisVal; set => wellBottomzAxisVal = value; }
        /// <summary>
        /// Direction and Direction2 are the aspirate and dispense mix position values. EveryMove
        /// and EveryMove2 are the matching mix distances.
        /// </summary>
        [JsonIgnore] public int Direction { get => mixAspiratePositionValue; set => mixAspiratePositionValue = value; }
        [JsonIgnore] public int Direction2 { get => mixDispensePositionValue; set => mixDispensePositionValue = value; }
        [JsonIgnore] public float EveryMove { get => mixAspirateDistance; set => mixAspirateDistance = value; }
        [JsonIgnore] public float EveryMove2 { get => mixDispenseDistance; set => mixDispenseDistance = value; }

        // Values the aspirate sequence reads that have no first name.
        public int AspirateBeforeLiquidDelay { get; set; }
        public float TipUpDistanceAfterSuck { get; set; }
        /// <summary>
        /// IsStop and IOJugState have no store in common with any name here. They default to false
        /// and 0.
        /// </summary>
        public bool IsStop { get; set; }
        public int IOJugState { get; set; }
    
    

        /// <summary>
        /// AspAcc and AspDec are aspirateAcceleration and aspirateDeceleration.
        /// </summary>
        [JsonIgnore] public float AspAcc { get => aspirateAcceleration; set => aspirateAcceleration = value; }
        /// <summary>
        /// These air-gap and air-bubble values are separate from the leading and trailing air
        /// stores. Setting AspAirGapVol = 10 leaves LeadingAirGap and AirGapBefore unchanged.
        /// </summary>
        public int AspAirGapDelay { get; set; }
        public float AspAirGapVol { get; set; }
        public int AspAirbubbleDelay { get; set; }
        public float AspAirbubbleVol { get; set; }
        [JsonIgnore] public float AspDec { get => aspirateDeceleration; set => aspirateDeceleration = value; }
        [JsonIgnore] public float AspSpeed { get => aspirateSpeed; set => aspirateSpeed = value; }
        [JsonIgnore] public float AspirateVol { get => pAxisVal; set => pAxisVal = value; }
        /// <summary>
        /// ExcessVol and IsExcessVol stand alone. ExcessVolume and IsExcessVolume are the ones tied
        /// to the before-liquid stores.
        /// </summary>
        public float ExcessVol { get; set; }
        public bool IsAspAirGap { get; set; }
        public bool IsAspAirbubble { get; set; }
        public bool IsAspirateAir { get; set; }
        public bool IsExcessVol { get; set; }
        [JsonIgnore] public bool IsLiqDetect { get => isSurvey; set => isSurvey = value; }
        [JsonIgnore] public bool IsMltMix { get => isMultiPointMix; set => isMultiPointMix = value; }
        /// <summary>
        /// These are plain values of their own. IsReturnVol and ReturnVol share no store with the
        /// release or extra-volume names.
        /// </summary>
        public bool IsReturnVol { get; set; }
        public float LiftHeightZ { get; set; }
        public int LiqDelay { get; set; }
        public float LiqDetectDepth { get; set; }
        public float LiqDetectFollowSpeed { get; set; }
        public float LiqDetectSensitivity { get; set; }
        [JsonIgnore] public float LiqDetectSpeed { get => surveySpeed; set => surveySpeed = value; }
        public float LiqDetectThreshold { get; set; }
        public float LiqDetectTimeout { get; set; }
        public float LiqSurfaceZ { get; set; }
        public float LiqTransZ { get; set; }
        [JsonIgnore] public float MixAspOffset { get => mixAspirateDistance; set => mixAspirateDistance = value; }
        [JsonIgnore] public int MixAspRefType { get => mixAspiratePositionValue; set => mixAspiratePositionValue = value; }
        [JsonIgnore] public float MixAspSpeed { get => mixAspirateSpeed; set => mixAspirateSpeed = value; }
        [JsonIgnore] public int MixCycles { get => mixCount; set => mixCount = value; }
        [JsonIgnore] public float MixDispOffset { get => mixDispenseDistance; set => mixDispenseDistance = value; }
        [JsonIgnore] public int MixDispRefType { get => mixDispensePositionValue; set => mixDispensePositionValue = value; }
        [JsonIgnore] public float MixDispSpeed { get => mixDispenseSpeed; set => mixDispenseSpeed = value; }
        public float MixSpan { get; set; }
        [JsonIgnore] public float MixVol { get => mixvolume; set => mixvolume = value; }
        /// <summary>
        /// These arrays are held apart from the multi-point stores behind MixAspirateHeights and
        /// the like, and are null when unset.
        /// </summary>
        public float[] MltMixAspDirXs { get; set; }
        public float[] MltMixAspDirYs { get; set; }
        public float[] MltMixAspOffsets { get; set; }
        public int[] MltMixAspRefTypes { get; set; }
        public float[] MltMixAspSpeeds { get; set; }
        /// <summary>
        /// MltMixCount is multiPointMixCount, the same store as MixPointCount.
        /// </summary>
        [JsonIgnore] public int MltMixCount { get => multiPointMixCount; set => multiPointMixCount = value; }
        public float[] MltMixDispDirXs { get; set; }
        public float[] MltMixDispDirYs { get; set; }
        public float[] MltMixDispOffsets { get; set; }
        public int[] MltMixDispRefTypes { get; set; }
        public float[] MltMixDispSpeeds { get; set; }
        public int MoveDownDelay { get; set; }
        public float MoveDownSpeed { get; set; }
        public float MoveUpSpeed { get; set; }
        [JsonIgnore] public float PosX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float PosY { get => yAxisVal; set => yAxisVal = value; }
        public float ReturnVol { get; set; }
        /// <summary>
        /// SafeZ is separate from ZSafe and ZPos, so setting one leaves the other unchanged.
        /// </summary>
        public float SafeZ { get; set; }
        /// <summary>
        /// TipMaxVol is tipVolume and TouchWallDir is knockDirection. TouchWallDist, just below, is
        /// separate from TouchWallDistance.
        /// </summary>
        [JsonIgnore] public float TipMaxVol { get => tipVolume; set => tipVolume = value; }
        [JsonIgnore] public int TouchWallDir { get => knockDirection; set => knockDirection = value; }
        public float TouchWallDist { get; set; }
        /// <summary>
        /// TubeBottomZ is separate from TubeBottomZPos and BottomZ.
        /// </summary>
        public float TubeBottomZ { get; set; }
    
    

        /// <summary>
        /// ArmX and ArmY share the well-point stores. StartTipUpDownZ is basezAxisVal, the same as
        /// ZSafe.
        /// </summary>
        [JsonIgnore] public float ArmX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float ArmY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float StartTipUpDownZ { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float AspirateZ { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float LiquidLevelZ { get => wellzAxisVal; set => wellzAxisVal = value; }
        [JsonIgnore] public float ZDownSpeed { get => aspirateEnterSpeed; set => aspirateEnterSpeed = value; }
        [JsonIgnore] public float AspirateAcceleration { get => aspirateAcceleration; set => aspirateAcceleration = value; }
        [JsonIgnore] public float AspirateDeceleration { get => aspirateDeceleration; set => aspirateDeceleration = value; }
        [JsonIgnore] public bool OpenLeadingAir { get => isBeforeAir; set => isBeforeAir = value; }
        [JsonIgnore] public float LeadingAirVolume { get => beforeAirpAxisVal; set => beforeAirpAxisVal = value; }
        [JsonIgnore] public int LeadingAirWaitTime { get => beforeAirDelay; set => beforeAirDelay = value; }
        [JsonIgnore] public bool OpenTrailingAir { get => isAfterAir; set => isAfterAir = value; }
        [JsonIgnore] public float TrailingAirVolume { get => afterAirpAxisVal; set => afterAirpAxisVal = value; }
        [JsonIgnore] public int TrailingAirWaitTime { get => afterAirDelay; set => afterAirDelay = value; }
        /// <summary>
        /// OpenExtraVolume pairs with ExtraVolume on the after-liquid stores. OpenExcessVolume is
        /// isIncLiquidBefore, and its volume is named ExcessVolume or AspirateBeforeLiquidHeigth.
        /// </summary>
        [JsonIgnore] public bool OpenExtraVolume { get => isIncLiquidAfter; set => isIncLiquidAfter = value; }
        [JsonIgnore] public float ExtraVolume { get => IncLiquidAfterpAxisVal; set => IncLiquidAfterpAxisVal = value; }
        [JsonIgnore] public bool OpenExcessVolume { get => isIncLiquidBefore; set => isIncLiquidBefore = value; }
        /// <summary>
        /// MixIndex is mixCount, the same store as MixCount and MixCycles.
        /// </summary>
        [JsonIgnore] public bool OpenMix { get => isMix; set => isMix = value; }
        [JsonIgnore] public int MixIndex { get => mixCount; set => mixCount = value; }
        [JsonIgnore] public float MixAspirateDistance { get => mixAspirateDistance; set => mixAspirateDistance = value; }
        [JsonIgnore] public float MixDispenseDistance { get => mixDispenseDistance; set => mixDispenseDistance = value; }
        [JsonIgnore] public int AspirateWaitTime { get => aspirateDelay; set => aspirateDelay = value; }
        [JsonIgnore] public int AfterAspirateWaitTime { get => afterAspirateDelay; set => afterAspirateDelay = value; }
        /// <summary>
        /// The after-liquid names reach the knock-wall stores. AfterLiquidZ is knockWellzAxisVal,
        /// which has no other name. InvalidDirection reads OpenAfterLiquidIdle and
        /// AfterLiquidDirection: on with direction 5 gives true, on with 2 gives false, and off
        /// gives false whatever the direction.
        /// </summary>
        [JsonIgnore] public bool OpenAfterLiquidIdle { get => isKnockWall; set => isKnockWall = value; }
        [JsonIgnore] public int AfterLiquidDirection { get => knockDirection; set => knockDirection = value; }
        [JsonIgnore] public float AfterLiquidDistance { get => knockWellxOryAxisVal; set => knockWellxOryAxisVal = value; }
        [JsonIgnore] public float AfterLiquidSpeed { get => knockSpeed; set => knockSpeed = value; }
        [JsonIgnore] public int AfterLiquidWaitTime { get => knockWallDelay; set => knockWallDelay = value; }
        [JsonIgnore] public float AfterLiquidZ { get => knockWellzAxisVal; set => knockWellzAxisVal = value; }
        /// <summary>The touch-off is on with a direction other than 1-4.</summary>
        [JsonIgnore] public bool InvalidDirection => OpenAfterLiquidIdle && (AfterLiquidDirection < 1 || AfterLiquidDirection > 4);
    
    }

    // Names the MITAFEN Aspirate reads. A second name reads and writes the property of the first
    // name (one store per value); the last few are values only this machine takes.

    // Settings the Lite machine (MachineLite) reads from this parameter. A second name of a value
    // that already has a store reads and writes that store.

    // Names the NucleicAcid_1 / NucleicAcid_2 / mRNA machines read. An alias reads and writes
    // the property of the first name (one store per value); the others are values only these
    // machines take.

    // Second names that MachineBase.Aspirate(AspirateMParam) reads; each one reads and writes
    // the property of the first name, so there is one store per value.

    // Settings the Lite200 machine (MachineLite200) reads from this parameter. A second name of a
    // value that already has a store reads and writes that store.

    // Names the T200 machine's Aspirate reads: the well point, start (safe) and aspirate heights, the
    // air gaps, the extra/excess volumes, the mix strokes, the waits, and the touch-off after the
    // liquid (the knock-wall settings: on, direction 1-4 = +X/-X/+Y/-Y, distance, speed, wait, lift).
}
