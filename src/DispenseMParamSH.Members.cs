// Values the T400 machine (MachineT400) reads from this parameter.
using DriverLibrary;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class DispenseMParamSH
    {
        /// <summary>
        /// ArmId, TargetPos and Type all read and write armId and are kept out of JSON. armID
        /// further down is a different auto-property with its own store, so setting ArmId = 3
        /// leaves armID at its old value.
        /// </summary>
        [JsonIgnore] public int ArmId { get => armId; set => armId = value; }
        /// <summary>
        /// From here each member is an auto-property with its own store and JSON name. C# names are
        /// case-sensitive, so pairs such as BlowOutVolume and blowOutVolume, MixVolume and
        /// mixVolume, or RunState and runState are distinct values, and both appear in the output.
        /// </summary>
        public float Acc { get; set; }
        public float AirPressureLimit { get; set; }
        public float BlowOutVolume { get; set; }
        /// <summary>
        /// Array members in this block have no initializer and are null until assigned, so code
        /// that reads Length on them must expect null.
        /// </summary>
        public float[] BubbleCheckLevels { get; set; }
        /// <summary>
        /// ChannelCount and Channels are separate stores, and nothing here keeps ChannelCount equal
        /// to Channels.Length.
        /// </summary>
        public int ChannelCount { get; set; }
        public int[] Channels { get; set; }
        public float[] ClotCheckLevels { get; set; }
        public int CommandIndex { get; set; }
        public float CrossSectionArea { get; set; }
        public int DelayAfterDispense { get; set; }
        public int DelayBeforeDispense { get; set; }
        public int DetectFailedOption { get; set; }
        public float DetectMaxZ { get; set; }
        public int DetectRetryTimes { get; set; }
        public float DetectStartZ { get; set; }
        public float DetectThreshold { get; set; }
        /// <summary>
        /// DispenseZ is its own array. DispenseZs further down is a different member backed by
        /// zAxisVal, so writing one does not update the other.
        /// </summary>
        public float[] DispenseZ { get; set; }
        public bool IsBlowOut { get; set; }
        public bool IsBubbleCheck { get; set; }
        public bool IsCheckAirPressure { get; set; }
        public bool IsClotCheck { get; set; }
        public bool IsDispenseCheck { get; set; }
        public bool IsEmptyTip { get; set; }
        public bool IsLeadingAirGap { get; set; }
        public bool IsLiquidDetect { get; set; }
        public bool IsMix { get; set; }
        public bool IsMixTracking { get; set; }
        public bool IsMultiPoint { get; set; }
        public bool IsTouchTip { get; set; }
        public bool IsTrailingAirGap { get; set; }
        public float LeadingAirGap { get; set; }
        public float LiquidDetectParam { get; set; }
        public float LiquidFollowLimit { get; set; }
        public float LiquidFollowSpeed { get; set; }
        /// <summary>
        /// Nothing here makes the mix arrays equal in length or matches them to MixCycleCount or
        /// MixTimes.
        /// </summary>
        public float[] MixAspOffsets { get; set; }
        public int[] MixAspPosModes { get; set; }
        public int MixAspRefMode { get; set; }
        public float[] MixAspXPercents { get; set; }
        public float[] MixAspYPercents { get; set; }
        public int MixCycleCount { get; set; }
        public float[] MixDispOffsets { get; set; }
        public int[] MixDispPosModes { get; set; }
        public int MixDispRefMode { get; set; }
        public float[] MixDispXPercents { get; set; }
        public float[] MixDispYPercents { get; set; }
        public float[] MixMaxVelocity { get; set; }
        public float[] MixStartVelocity { get; set; }
        public int MixTimes { get; set; }
        public float MixVolume { get; set; }
        /// <summary>
        /// MultiPointCount and multiPointCount are two separate ints, and neither is tied to the
        /// length of the matching X/Y percent arrays.
        /// </summary>
        public int MultiPointCount { get; set; }
        public float[] MultiPointXPercents { get; set; }
        public int[] MultiPointYPercents { get; set; }
        public float RunState { get; set; }
        public float SafeZ { get; set; }
        /// <summary>
        /// TipSpacing, tipSpacing, tipSpacings and TipSpacings are four different members. Only
        /// TipSpacings is an alias, over yChannelUnequalGapVal, while TipSpan is over
        /// yChannelGapVal.
        /// </summary>
        public float[] TipSpacing { get; set; }
        public int TouchDelay { get; set; }
        public float TouchDistance { get; set; }
        public int TouchMode { get; set; }
        public float TouchSpeed { get; set; }
        public float TouchXPercent { get; set; }
        public float TouchYPercent { get; set; }
        public float TrailingAirGap { get; set; }
        public float VelocityStart { get; set; }
        public float VelocityStop { get; set; }
        public float[] Volumes { get; set; }
        public float WellBottomZ { get; set; }
        public float WellDiameter { get; set; }
        public float WellMaxZ { get; set; }
        public float WellTopZ { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public float ZDownSpeed { get; set; }
        public float ZUpSpeed { get; set; }
        /// <summary>
        /// The lower-case names from here on differ from similar upper-case names above only in
        /// case, yet each has its own store, so a value set under one spelling is not visible under
        /// the other.
        /// </summary>
        public float airGapVolume { get; set; }
        public bool airPressureCheck { get; set; }
        public float averageZ { get; set; }
        public bool blowOutEnabled { get; set; }
        public float blowOutVolume { get; set; }
        public bool checkEnd { get; set; }
        public float[] checkEndPoints { get; set; }
        public bool checkStart { get; set; }
        public float[] checkStartPoints { get; set; }
        public int delayAfterDispense { get; set; }
        public int delayBeforeDispense { get; set; }
        public float detectEndHeight { get; set; }
        public float detectSensitivity { get; set; }
        public float detectStartHeight { get; set; }
        public float detectThreshold { get; set; }
        public bool dispenseAll { get; set; }
        public bool dispenseCheck { get; set; }
        /// <summary>
        /// dispenseHeights and DispenseHeights in the last block are separate arrays.
        /// </summary>
        public float[] dispenseHeights { get; set; }
        public float dispenseVelocity { get; set; }
        public float[] dispenseVolume { get; set; }
        public float excessVolume { get; set; }
        public float limitHeight { get; set; }
        public bool liquidDetect { get; set; }
        public int[] mixAspirateModes { get; set; }
        public float[] mixAspirateOffsets { get; set; }
        public float[] mixAspirateVelocity { get; set; }
        public float[] mixAspirateXPercents { get; set; }
        public float[] mixAspirateYPercents { get; set; }
        public int[] mixDispenseModes { get; set; }
        public float[] mixDispenseOffsets { get; set; }
        public float[] mixDispenseVelocity { get; set; }
        public float[] mixDispenseXPercents { get; set; }
        public float[] mixDispenseYPercents { get; set; }
        public bool mixEnabled { get; set; }
        public bool mixFollowLiquid { get; set; }
        public int mixOffsetModeX { get; set; }
        public int mixOffsetModeY { get; set; }
        public int mixStepCount { get; set; }
        public float mixVolume { get; set; }
        public int multiPointCount { get; set; }
        public bool multiPointDispense { get; set; }
        public float[] multiPointXPercents { get; set; }
        public int[] multiPointYPercents { get; set; }
        public float noLiquidAction { get; set; }
        public int redetectCount { get; set; }
        public float runState { get; set; }
        /// <summary>
        /// safeHeight is separate from SafeHeight, which reads and writes basezAxisVal.
        /// </summary>
        public float safeHeight { get; set; }
        /// <summary>
        /// tipCount is its own int. TipCount is the alias over channelCount, so the two can
        /// disagree.
        /// </summary>
        public int tipCount { get; set; }
        public int[] tipIDs { get; set; }
        public float[] tipSpacing { get; set; }
        public float touchDistance { get; set; }
        public bool touchEnabled { get; set; }
        public int touchMode { get; set; }
        public float touchVelocity { get; set; }
        public int touchWaitTime { get; set; }
        public float touchXPercent { get; set; }
        public float touchYPercent { get; set; }
        public float trackingEnabled { get; set; }
        public float trackingRatio { get; set; }
        public float trackingSpeed { get; set; }
        public bool useAirGap { get; set; }
        public bool useExcessVolume { get; set; }
        public float wellBottomHeight { get; set; }
        public float wellTopHeight { get; set; }
        public float xPosition { get; set; }
        public float yPosition { get; set; }
        public float zDownVelocity { get; set; }
        public float zUpVelocity { get; set; }
    

        /// <summary>
        /// Down to IsSyncMode, each [JsonIgnore] property is a view over a field rather than a
        /// store, and Json.NET neither writes nor reads it. TipIds, DestPos, AxesIndex and
        /// GroupIndex all return the same channelId array, so assigning new[] {1, 2} through one is
        /// what the other three return.
        /// </summary>
        [JsonIgnore] public int[] TipIds { get => channelId; set => channelId = value; }
        /// <summary>
        /// PosX, DestPosTargetValueOffsetX and Current_X share xAxisVal. PosY,
        /// DestPosTargetValueOffsetY and Current_Y share yAxisVal.
        /// </summary>
        [JsonIgnore] public float PosX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float PosY { get => yAxisVal; set => yAxisVal = value; }
        /// <summary>
        /// DispenseZs, DestPosTargetValueMaxLimt and SourceMaterialVolumeOffset return the same
        /// zAxisVal array, so changing an element through one changes it for all three.
        /// </summary>
        [JsonIgnore] public float[] DispenseZs { get => zAxisVal; set => zAxisVal = value; }
        /// <summary>
        /// BottomZ and BottomDosingBaseline share wellBottomzAxisVal. LiquidZ and UVDosingBaseline
        /// share mixzAxisVal.
        /// </summary>
        [JsonIgnore] public float BottomZ { get => wellBottomzAxisVal; set => wellBottomzAxisVal = value; }
        [JsonIgnore] public float LiquidZ { get => mixzAxisVal; set => mixzAxisVal = value; }
        /// <summary>
        /// MixCount and PreMixTimes share mixCount. MixTimes, mixTimes and MixCycleCount are
        /// unrelated stores.
        /// </summary>
        [JsonIgnore] public int MixCount { get => mixCount; set => mixCount = value; }
        /// <summary>
        /// MixAspirateOffset is mixAspirateDistance, shared with TargetDosingX, while the
        /// auto-property mixAspirateOffset is a separate value. The same holds for
        /// MixDispenseOffset, TargetDosingY and mixDispenseOffset.
        /// </summary>
        [JsonIgnore] public float MixAspirateOffset { get => mixAspirateDistance; set => mixAspirateDistance = value; }
        [JsonIgnore] public float MixDispenseOffset { get => mixDispenseDistance; set => mixDispenseDistance = value; }
        /// <summary>
        /// The mode aliases are ints. MixAspirateMode and AspPosType share
        /// mixAspiratePositionValue, and MixDispenseMode and DispensePosType share
        /// mixDispensePositionValue.
        /// </summary>
        [JsonIgnore] public int MixAspirateMode { get => mixAspiratePositionValue; set => mixAspiratePositionValue = value; }
        [JsonIgnore] public int MixDispenseMode { get => mixDispensePositionValue; set => mixDispensePositionValue = value; }
        /// <summary>
        /// MixAspirateSpeed and PreMixAspVelocity share the mixAspirateSpeed field.
        /// MixDispenseSpeed and PreMixDispenseVelocity share the mixDispenseSpeed field.
        /// </summary>
        [JsonIgnore] public float MixAspirateSpeed { get => mixAspirateSpeed; set => mixAspirateSpeed = value; }
        [JsonIgnore] public float MixDispenseSpeed { get => mixDispenseSpeed; set => mixDispenseSpeed = value; }
        /// <summary>
        /// DispenseSpeed and IncVelocity share dispenseSpeed. DispenseDelay and ShootAfterSleepTime
        /// share dispenseDelay.
        /// </summary>
        [JsonIgnore] public float DispenseSpeed { get => dispenseSpeed; set => dispenseSpeed = value; }
        [JsonIgnore] public int DispenseDelay { get => dispenseDelay; set => dispenseDelay = value; }
        /// <summary>
        /// The air settings share stores with the shoot-offset and tip-calibration names.
        /// isBeforeAir backs IsPreAir and IsZEnableShootOffset, and beforeAirpAxisVal backs
        /// PreAirVolume and ZOffsetValue; isAfterAir and afterAirpAxisVal pair up the same way.
        /// Setting IsPreAir = true therefore also makes IsZEnableShootOffset true.
        /// </summary>
        [JsonIgnore] public bool IsPreAir { get => isBeforeAir; set => isBeforeAir = value; }
        [JsonIgnore] public float PreAirVolume { get => beforeAirpAxisVal; set => beforeAirpAxisVal = value; }
        [JsonIgnore] public bool IsPostAir { get => isAfterAir; set => isAfterAir = value; }
        [JsonIgnore] public float PostAirVolume { get => afterAirpAxisVal; set => afterAirpAxisVal = value; }
        /// <summary>
        /// TipSpan is the only name over yChannelGapVal.
        /// </summary>
        [JsonIgnore] public float TipSpan { get => yChannelGapVal; set => yChannelGapVal = value; }
        /// <summary>
        /// IsSyncMode through wellz0 have their own stores and go into JSON.
        /// </summary>
        public bool IsSyncMode { get; set; }
        public float StartSpeed { get; set; }
        public float StopSpeed { get; set; }
        /// <summary>
        /// ZSpeed and zSpeed are two different floats, and neither is tied to ZVelocity, which
        /// reads dispenseEnterSpeed.
        /// </summary>
        public float ZSpeed { get; set; }
        /// <summary>
        /// IsCheck and the Check values are stored only here. IsNeedCheckAfterShooting is a
        /// separate flag over isCheckDispense.
        /// </summary>
        public bool IsCheck { get; set; }
        public int CheckDirection { get; set; }
        public float CheckDistance { get; set; }
        public float CheckOffset { get; set; }
        public float CheckSpeed { get; set; }
        public int CheckDelay { get; set; }
        public float containerWellsHeight { get; set; }
        /// <summary>
        /// wellPositionZs has no initializer and is null until assigned.
        /// </summary>
        public float[] wellPositionZs { get; set; }
        public float wellz0 { get; set; }
    

        /// <summary>
        /// These are more names over fields used above: TargetPos is armId (as ArmId), DestPos is
        /// channelId (as TipIds), and TipCount is channelCount.
        /// </summary>
        [JsonIgnore] public int TargetPos { get => armId; set => armId = value; }
        [JsonIgnore] public int[] DestPos { get => channelId; set => channelId = value; }
        [JsonIgnore] public int TipCount { get => channelCount; set => channelCount = value; }
        /// <summary>
        /// DestPosTargetValue is the pAxisVal array, which no other name here reads.
        /// </summary>
        [JsonIgnore] public float[] DestPosTargetValue { get => pAxisVal; set => pAxisVal = value; }
        [JsonIgnore] public float[] DestPosTargetValueMaxLimt { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float DestPosTargetValueOffsetX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float DestPosTargetValueOffsetY { get => yAxisVal; set => yAxisVal = value; }
        /// <summary>
        /// SafeHeight is basezAxisVal and LiftHeight is wellzAxisVal. Both differ from the
        /// auto-properties safeHeight, travelHeight and SafeZ.
        /// </summary>
        [JsonIgnore] public float SafeHeight { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float LiftHeight { get => wellzAxisVal; set => wellzAxisVal = value; }
        [JsonIgnore] public bool IsZEnableShootOffset { get => isBeforeAir; set => isBeforeAir = value; }
        [JsonIgnore] public float ZOffsetValue { get => beforeAirpAxisVal; set => beforeAirpAxisVal = value; }
        [JsonIgnore] public bool IsTipOffsetHeightCalibration { get => isAfterAir; set => isAfterAir = value; }
        [JsonIgnore] public float TipOffsetHeigh { get => afterAirpAxisVal; set => afterAirpAxisVal = value; }
        /// <summary>
        /// IncVelocity, DecVelocity and UniformVelocity map onto dispenseSpeed,
        /// dispenseAcceleration and dispenseDeceleration in that order. Only IncVelocity shares its
        /// store with another name, DispenseSpeed.
        /// </summary>
        [JsonIgnore] public float IncVelocity { get => dispenseSpeed; set => dispenseSpeed = value; }
        [JsonIgnore] public float DecVelocity { get => dispenseAcceleration; set => dispenseAcceleration = value; }
        [JsonIgnore] public float UniformVelocity { get => dispenseDeceleration; set => dispenseDeceleration = value; }
        /// <summary>
        /// ZVelocity and ZReturnVelocity are the only names here over dispenseEnterSpeed and
        /// dispenseOutSpeed.
        /// </summary>
        [JsonIgnore] public float ZVelocity { get => dispenseEnterSpeed; set => dispenseEnterSpeed = value; }
        [JsonIgnore] public float ZReturnVelocity { get => dispenseOutSpeed; set => dispenseOutSpeed = value; }
        [JsonIgnore] public int ShootAfterSleepTime { get => dispenseDelay; set => dispenseDelay = value; }
        /// <summary>
        /// IsNeedMix is the only name over isMix. IsMix, mixEnabled, EnableMix and IsUseMix are
        /// separate flags.
        /// </summary>
        [JsonIgnore] public bool IsNeedMix { get => isMix; set => isMix = value; }
        [JsonIgnore] public int PreMixTimes { get => mixCount; set => mixCount = value; }
        /// <summary>
        /// PreMixCapcity is the mixvolume field, which is distinct from the auto-properties
        /// MixVolume and mixVolume because the spellings differ in case.
        /// </summary>
        [JsonIgnore] public float PreMixCapcity { get => mixvolume; set => mixvolume = value; }
        [JsonIgnore] public float UVDosingBaseline { get => mixzAxisVal; set => mixzAxisVal = value; }
        [JsonIgnore] public float BottomDosingBaseline { get => wellBottomzAxisVal; set => wellBottomzAxisVal = value; }
        [JsonIgnore] public int AspPosType { get => mixAspiratePositionValue; set => mixAspiratePositionValue = value; }
        [JsonIgnore] public float TargetDosingX { get => mixAspirateDistance; set => mixAspirateDistance = value; }
        [JsonIgnore] public float PreMixAspVelocity { get => mixAspirateSpeed; set => mixAspirateSpeed = value; }
        [JsonIgnore] public int DispensePosType { get => mixDispensePositionValue; set => mixDispensePositionValue = value; }
        [JsonIgnore] public float TargetDosingY { get => mixDispenseDistance; set => mixDispenseDistance = value; }
        [JsonIgnore] public float PreMixDispenseVelocity { get => mixDispenseSpeed; set => mixDispenseSpeed = value; }
        /// <summary>
        /// The stir settings reuse the knock fields isKnockWall, knockDirection, knockSpeed,
        /// knockWallDelay, knockWellzAxisVal and knockWellxOryAxisVal, and none of these fields has
        /// another name here.
        /// </summary>
        [JsonIgnore] public bool IsNeedStirAfterShooting { get => isKnockWall; set => isKnockWall = value; }
        [JsonIgnore] public int StirDirection { get => knockDirection; set => knockDirection = value; }
        [JsonIgnore] public float StirVelocity { get => knockSpeed; set => knockSpeed = value; }
        [JsonIgnore] public int StirSleepTime { get => knockWallDelay; set => knockWallDelay = value; }
        [JsonIgnore] public float StirHeightOffset { get => knockWellzAxisVal; set => knockWellzAxisVal = value; }
        [JsonIgnore] public float ScanOffsetValue { get => knockWellxOryAxisVal; set => knockWellxOryAxisVal = value; }
        /// <summary>
        /// IsUseMorePreDiscardBallConfig and PreDiscardCapacity read enableRecycle and
        /// recycleVolume.
        /// </summary>
        [JsonIgnore] public bool IsUseMorePreDiscardBallConfig { get => enableRecycle; set => enableRecycle = value; }
        [JsonIgnore] public float PreDiscardCapacity { get => recycleVolume; set => recycleVolume = value; }
        /// <summary>
        /// IsNeedCheckAfterShooting is isCheckDispense. IsDispenseCheck, dispenseCheck and
        /// EnableDispenseCheck are different members.
        /// </summary>
        [JsonIgnore] public bool IsNeedCheckAfterShooting { get => isCheckDispense; set => isCheckDispense = value; }

        // Values the SH dispense reads or writes that have no first name.
        public bool IsUseEditTipLength { get; set; }
        /// <summary>
        /// BareSecondShootCapacityAry has no initializer and stays null until assigned.
        /// </summary>
        public float AspShootTipADCThreshold { get; set; }
        public float BareFirstShootSingleCapacity { get; set; }
        public float BareSecondShootAvgCapacity { get; set; }
        public float[] BareSecondShootCapacityAry { get; set; }
    
    

        /// <summary>
        /// armID is an auto-property distinct from the armId field behind ArmId, TargetPos and
        /// Type, so any copying between them is up to the caller.
        /// </summary>
        public int armID { get; set; }
        public float averageHeight { get; set; }
        public bool blowOut { get; set; }
        public bool checkPressure { get; set; }
        public float detectMaxHeight { get; set; }
        public int detectParam { get; set; }
        public int detectRetryTimes { get; set; }
        public int dispenseState { get; set; }
        public float followDistance { get; set; }
        public float followFactor { get; set; }
        /// <summary>
        /// liquidHeights, moveXPercents, moveYPercents, tipAllocation, tipSpacings and volumes have
        /// no initializer and start as null.
        /// </summary>
        public float[] liquidHeights { get; set; }
        public bool mixAfterDispense { get; set; }
        public int mixAspirateHeightMode { get; set; }
        public float mixAspirateOffset { get; set; }
        public int mixDispenseHeightMode { get; set; }
        public float mixDispenseOffset { get; set; }
        public int mixTimes { get; set; }
        public bool mixWithMove { get; set; }
        public float moveAmplitude { get; set; }
        public bool moveDispense { get; set; }
        public int moveTimes { get; set; }
        public float[] moveXPercents { get; set; }
        public float[] moveYPercents { get; set; }
        public float pressureLimit { get; set; }
        public float stopSpeed { get; set; }
        public float submergeDepth { get; set; }
        public int[] tipAllocation { get; set; }
        public float[] tipSpacings { get; set; }
        public float tipStart_X { get; set; }
        public float tipStart_Y { get; set; }
        public float tipX { get; set; }
        public bool touchOff { get; set; }
        public int touchOffDelay { get; set; }
        public int touchOffDirection { get; set; }
        public float touchOffDistance { get; set; }
        public float touchOffSpeed { get; set; }
        public float travelHeight { get; set; }
        public float[] volumes { get; set; }
        public float zAcceleration { get; set; }
        public float zSpeed { get; set; }
    
    

        /// <summary>The arm (its id in ArmIds) and the selected channels (1-based).</summary>
        [JsonIgnore] public int Type { get => armId; set => armId = value; }
        /// <summary>
        /// AxesIndex is channelId, the same array as TipIds, DestPos and GroupIndex.
        /// </summary>
        [JsonIgnore] public int[] AxesIndex { get => channelId; set => channelId = value; }
        /// <summary>Working Z of each channel (written back with the per-tip and detected levels).</summary>
        [JsonIgnore] public float[] SourceMaterialVolumeOffset { get => zAxisVal; set => zAxisVal = value; }
        /// <summary>
        /// SourceMaterialVolume is a separate array from SourceMaterialVolumeOffset, which is
        /// zAxisVal.
        /// </summary>
        public float[] SourceMaterialVolume { get; set; }
        public bool SourceXYZIsNull { get; set; }
        public int ExecuteState { get; set; }
        /// <summary>
        /// tipsNum is one more count next to ChannelCount, tipCount and TipCount (channelCount),
        /// and each is stored apart.
        /// </summary>
        public int tipsNum { get; set; }
        public bool IsAsFillUp { get; set; }
        public bool IsUseAirGap { get; set; }
        /// <summary>
        /// AirGapVolume and airGapVolume differ only in case and are separate values. IsUseAirGap,
        /// useAirGap, IsLeadingAirGap and AddLeadingAirGap are separate flags.
        /// </summary>
        public float AirGapVolume { get; set; }
        public bool IsUseTrailingAirGap { get; set; }
        public float TrailingAirGapVolume { get; set; }
        public bool DispenseEnableSecondAir { get; set; }
        public float SecondAirVolume { get; set; }
        /// <summary>Travel height, and the well's top, bottom and base Z.</summary>
        public float SourceHeight { get; set; }
        public float SourceTopZ { get; set; }
        public float SourceBottomZ { get; set; }
        public float SourceBaseZ { get; set; }
        public bool IsUseLLD { get; set; }
        public bool IsUsepLLD { get; set; }
        /// <summary>
        /// LLDMode and LLDSensitivity are stored only here. DetectMode, LiquidDetectMode and
        /// DetectSensitivity are other members with their own values.
        /// </summary>
        public int LLDMode { get; set; }
        public float LLDSensitivity { get; set; }
        public int ScanHeightFifoNum { get; set; }
        public float SourceOffsetDistancePrecision { get; set; }
        public float SourceOffsetDistanceForSetSensitivity { get; set; }
        public float SourceWellLiquidLevelScanningSpeed { get; set; }
        public float SourceWellLeaveSpeed { get; set; }
        public int LiquidFollowMode { get; set; }
        public float LiquidFollowRatio { get; set; }
        public bool IsUseMix { get; set; }
        public float MixMaxVolume { get; set; }
        public float SourceMixOffsetDistance { get; set; }
        public bool EnabledGoUpStep { get; set; }
        /// <summary>Height modes (1: from the top, 2: from the bottom, other: the liquid level) and their offsets.</summary>
        public int SourceGoUpStepHeight { get; set; }
        /// <summary>
        /// PostDispenseGoUpStepHeight is an int like SourceGoUpStepHeight, while
        /// PostDispenseGoUpSetp and PostDispenseSetpHeight are floats.
        /// </summary>
        public int PostDispenseGoUpStepHeight { get; set; }
        public float PostDispenseGoUpSetp { get; set; }
        public float PostDispenseSetpHeight { get; set; }
        public float SourceDistanceWithOffset { get; set; }
        public float SourceHeightWithOffset { get; set; }
        public float SpeedOfAspirateMaterial { get; set; }
        public float SpeedOfDispenseMaterial { get; set; }
        public float SpeedOfPartialAspirateMaterial { get; set; }
        public float SpeedOfMixAspirate { get; set; }
        public float SpeedOfMixDispense { get; set; }
        public bool IsUseDynamicDispense { get; set; }
        public bool IsUseSourceTipAirGap { get; set; }
        /// <summary>
        /// SourceTipAirGap and SourceTipMoveDown are null until assigned, and their enabling flags
        /// are separate bools.
        /// </summary>
        public float[] SourceTipAirGap { get; set; }
        public bool IsUseSourceTipMoveDown { get; set; }
        public float[] SourceTipMoveDown { get; set; }
        /// <summary>
        /// TouchTip is a flag distinct from IsTouchTip, EnableTouchTip, TipTouchEnable and
        /// touchOff.
        /// </summary>
        public bool TouchTip { get; set; }
        public int TouchTipPosition { get; set; }
        public float TouchTipSpeed { get; set; }
        public float SourceOffsetDistanceForTouchTip { get; set; }
        /// <summary>Waits (ms) after the velocity set, after the dispense and between step-up moves.</summary>
        public int WaitTimeOnSOPALiqScan { get; set; }
        public int DispenseTipStandbyTimeoutMs { get; set; }
        public int PostDispenseTimeOut { get; set; }
    

        /// <summary>Tip type (as text) whose channel Z gives the base height of the scan points.</summary>
        public string basezAxisIdx { get; set; }
        /// <summary>
        /// pos200 and pos1000 start as new Point3D instances, so they are not null on a freshly
        /// made object.
        /// </summary>
        public Point3D pos200 { get; set; } = new Point3D();
        public Point3D pos1000 { get; set; } = new Point3D();
        public float zOffsetChoice200 { get; set; }
        public float zOffsetChoice1000 { get; set; }
        /// <summary>Row of the density-check table the scan fills.</summary>
        public int dataId { get; set; }
        /// <summary>Channels to scan, one bit each (bit i is channel i + 1), or XMotionConfig.HDIsTip_all.</summary>
        public int tipState { get; set; }
        /// <summary>Camera frame time in ms.</summary>
        public int detectTime { get; set; }
        public string tipType { get; set; }
        public bool doFunctionTest { get; set; }
    

        /// <summary>Channels (1-based) that dispense, and the point of the first.</summary>
        [JsonIgnore] public int[] GroupIndex { get => channelId; set => channelId = value; }
        /// <summary>
        /// Current_X and Current_Y share xAxisVal and yAxisVal with PosX/PosY and the
        /// DestPosTargetValueOffset names.
        /// </summary>
        [JsonIgnore] public float Current_X { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float Current_Y { get => yAxisVal; set => yAxisVal = value; }
        /// <summary>
        /// TipSpacings reads yChannelUnequalGapVal, unlike TipSpan, which reads yChannelGapVal.
        /// </summary>
        [JsonIgnore] public float[] TipSpacings { get => yChannelUnequalGapVal; set => yChannelUnequalGapVal = value; }
        /// <summary>1 once the channels were turned to the head's order.</summary>
        public int ChannelOrder { get; set; }
        public int StepIndex { get; set; }
        /// <summary>Arm the channels belong to (its id).</summary>
        public int DispenseTipRearm { get; set; }
        /// <summary>Well heights: top, bottom is BottomZ, the expected liquid surface, and the detection end.</summary>
        public float TopZ { get; set; }
        public float ExpectLiquidZ { get; set; }
        public float DetectEndZ { get; set; }
        /// <summary>
        /// DetectMode and DetectSensitivity are independent of LiquidDetectMode, LLDMode and
        /// LiquidDetectSensitivity.
        /// </summary>
        public int DetectMode { get; set; }
        public float DetectSensitivity { get; set; }
        public float LiquidDetThreshold { get; set; }
        public bool UseDispenseThreshold { get; set; }
        /// <summary>What channels without liquid do (1..5).</summary>
        public int DetectFailAction { get; set; }
        /// <summary>Speeds: down, back off, break off; aspirate/out/insert ratios; liquid following ratio.</summary>
        public float DescendSpeed { get; set; }
        public float BackoffSpeed { get; set; }
        public float BreakOffSpeed { get; set; }
        public float AspirSpeedRatio { get; set; }
        public float OutSpeedRatio { get; set; }
        public float InsertSpeedRatio { get; set; }
        public float FollowRatio { get; set; }
        /// <summary>Air drawn before and after the liquid.</summary>
        public bool IsLeadingAir { get; set; }
        public float LeadingAirVolume { get; set; }
        public bool IsTrailingAir { get; set; }
        public float TrailingAirVolume { get; set; }
        /// <summary>Checks while dispensing: liquid and air, the volumes checked, retry and the pressure band.</summary>
        public bool DispenseCheckEnable { get; set; }
        public bool LiquidCheckEnable { get; set; }
        public bool AirCheckEnable { get; set; }
        /// <summary>
        /// These detection arrays have no initializer and are null until assigned.
        /// </summary>
        public float[] DispenseDetVolumeArrary { get; set; }
        public float[] AirDetQuantityInDispense { get; set; }
        public bool AirDetReTry { get; set; }
        public bool IsDDrPUM { get; set; }
        public bool WaitPressureStable { get; set; }
        public float PressureStableRange { get; set; }
        public int PreDispenseDelay { get; set; }
        public int PostDispenseDelay { get; set; }
        /// <summary>Several dispense points across the well (percent of its radius).</summary>
        public bool IsMultiPointDispense { get; set; }
        public int DispensePointCount { get; set; }
        /// <summary>
        /// DispenseXRatios and DispenseYRatios start empty, not null, and nothing here ties their
        /// length to DispensePointCount.
        /// </summary>
        public float[] DispenseXRatios { get; set; } = new float[0];
        public float[] DispenseYRatios { get; set; } = new float[0];
        /// <summary>Touching the wall afterwards.</summary>
        public bool TipTouchEnable { get; set; }
        public int TipTouchMode { get; set; }
        public float TipTouchOffset { get; set; }
        public float TipTouchSpeed { get; set; }
        public int TipTouchDelay { get; set; }
        public float TipTouchXRatio { get; set; }
        public float TipTouchYRatio { get; set; }
        /// <summary>Mixing after the dispense, per step.</summary>
        public int MixStepCount { get; set; }
        public bool IsMixFollow { get; set; }
        public float MixMoveX { get; set; }
        public float MixMoveY { get; set; }
        /// <summary>
        /// The per-step mix arrays all start empty, and nothing here ties their lengths to
        /// MixStepCount.
        /// </summary>
        public int[] MixAspiratePositionTypes { get; set; } = new int[0];
        public int[] MixDispensePositionTypes { get; set; } = new int[0];
        public float[] MixAspirateOffsets { get; set; } = new float[0];
        public float[] MixDispenseOffsets { get; set; } = new float[0];
        public float[] MixAspirateSpeeds { get; set; } = new float[0];
        public float[] MixDispenseSpeeds { get; set; } = new float[0];
        public float[] MixAspirateXRatios { get; set; } = new float[0];
        public float[] MixAspirateYRatios { get; set; } = new float[0];
        public float[] MixDispenseXRatios { get; set; } = new float[0];
        public float[] MixDispenseYRatios { get; set; } = new float[0];
        /// <summary>Written by the job: the mean X and each channel's Z of the dispense points.</summary>
        public float OutCoordinateX { get; set; }
        /// <summary>
        /// OutCoordinateZ has no initializer, so it is null until something writes it.
        /// </summary>
        public float[] OutCoordinateZ { get; set; }
    

        /// <summary>
        /// This is a further set with its own stores. Several names are close in spelling to
        /// members above, such as AddLeadingAirGap next to IsLeadingAir, IsLeadingAirGap and
        /// useAirGap, but they share no storage with them.
        /// </summary>
        public bool AddLeadingAirGap { get; set; }
        public bool AddTrailingAirGap { get; set; }
        public float AverageTipZ { get; set; }
        public float[] ClotThresholds { get; set; }
        public float ContainerBottomZ { get; set; }
        public float ContainerDiameter { get; set; }
        public float ContainerTopZ { get; set; }
        public bool DispenseAll { get; set; }
        public float DispenseBreakOffSpeed { get; set; }
        public float DispenseFlowRate { get; set; }
        /// <summary>
        /// DispenseHeights and dispenseHeights differ only in case and are separate arrays.
        /// </summary>
        public float[] DispenseHeights { get; set; }
        public float DispenseStopSpeed { get; set; }
        public float[] EmptyThresholds { get; set; }
        public bool EnableClotDetect { get; set; }
        public bool EnableDispenseCheck { get; set; }
        public bool EnableEmptyDetect { get; set; }
        public bool EnableLiquidDetect { get; set; }
        public bool EnableLiquidFollow { get; set; }
        public bool EnableMix { get; set; }
        public bool EnableMultiPoint { get; set; }
        public bool EnableTouchTip { get; set; }
        public float FollowXOffset { get; set; }
        public float FollowYOffset { get; set; }
        public float LiquidDetectLimitZ { get; set; }
        public int LiquidDetectMode { get; set; }
        public int LiquidDetectRetryTimes { get; set; }
        public float LiquidDetectSensitivity { get; set; }
        public float LiquidDetectStartZ { get; set; }
        public int LiquidFailMode { get; set; }
        public float LiquidFollowDistance { get; set; }
        public float MaxDepthZ { get; set; }
        /// <summary>
        /// MixAspirateXPercents and mixAspirateXPercents are separate arrays, as are the Y and
        /// dispense forms. These have no initializer, unlike MixAspirateXRatios, which starts
        /// empty.
        /// </summary>
        public int[] MixAspiratePositionModes { get; set; }
        public float[] MixAspirateXPercents { get; set; }
        public float[] MixAspirateYPercents { get; set; }
        public int[] MixDispensePositionModes { get; set; }
        public float[] MixDispenseXPercents { get; set; }
        public float[] MixDispenseYPercents { get; set; }
        public bool MixFollowLiquid { get; set; }
        public float PressureRecoverValue { get; set; }
        public float SafeReferenceZ { get; set; }
        public int TaskId { get; set; }
        public int TipOrder { get; set; }
        /// <summary>
        /// TipZs and Tips are null until assigned. Tips is separate from TipIds and the other
        /// channelId aliases.
        /// </summary>
        public float[] TipZs { get; set; }
        public int[] Tips { get; set; }
        public int TouchTipDelay { get; set; }
        public float TouchTipDistance { get; set; }
        public int TouchTipMode { get; set; }
        public float VolumePerMillimeter { get; set; }
        public bool WaitPressureRecover { get; set; }
        /// <summary>
        /// ZMoveSpeed and ZRetractSpeed are their own floats, not ZVelocity and ZReturnVelocity.
        /// </summary>
        public float ZMoveSpeed { get; set; }
        public float ZRetractSpeed { get; set; }
    
    }

    // Names the NucleicAcid_1 / NucleicAcid_2 / mRNA machines read. An alias reads and writes
    // the property of the first name (one store per value); the others are values only these
    // machines take.

    // Names MachineSH (Choice_SH) reads. An alias reads and writes the existing member (one store
    // per value); the others are values only this machine takes.

    // Second names that MachineBase.Dispense(DispenseMParamSH) reads; each one reads and writes
    // the property of the first name, so there is one store per value.

    // Names MachineElisa.Dispense reads (a source-well pipetting step: move, optional LLD, dispense,
    // mix, step-up and touch tip). An alias reads and writes the first-commit member (one store per
    // value); the others are values only this machine takes.
}
