// Values the T400 machine (MachineT400) reads from this parameter.
using Newtonsoft.Json;
using System.Linq;

namespace DriverLib.Engine
{
    public partial class AspirateMParamSH
    {
        /// <summary>
        /// The auto-properties from here to ZSpeed each keep their own value and are written and
        /// read by Newtonsoft.Json under their own names. None of them shares storage with the
        /// aliases further down, even where the names are close, as with TipNum and tipNum, ArmID
        /// and ArmId, TipSpacing and TipsSpacing.
        /// </summary>
        public int AirgapDelay { get; set; }
        public float AirgapVol { get; set; }
        public int AspirateDelay { get; set; }
        public float AverageSubLiquidZ { get; set; }
        public int BackDelay { get; set; }
        public float BackVol { get; set; }
        public int BubbleChistDelay { get; set; }
        public float BubbleChistDistance { get; set; }
        public float BubbleChistOffsetX { get; set; }
        public float BubbleChistOffsetY { get; set; }
        public float BubbleChistSpeed { get; set; }
        public float[] CheckTipOffSet { get; set; }
        public float[] CheckTipXSubPosition { get; set; }
        public float[] CheckTipYSubPosition { get; set; }
        public float ChistDir { get; set; }
        public int CollectionId { get; set; }
        public float ContainerArea { get; set; }
        public float ContainerBottomZ { get; set; }
        public float ContainerDiameter { get; set; }
        public float ContainerTopZ { get; set; }
        public float DetectEndZ { get; set; }
        public float DetectSpeed { get; set; }
        public float DetectStartZ { get; set; }
        public float DetectThreshold { get; set; }
        public float ExcessVol { get; set; }
        public float ImmersionDepth { get; set; }
        public bool IsAirgap { get; set; }
        public bool IsBack { get; set; }
        public bool IsBubbleChist { get; set; }
        public bool IsCheckTip { get; set; }
        public bool IsCheckTipOffSet { get; set; }
        public bool IsCheckTipX { get; set; }
        public bool IsCheckTipY { get; set; }
        public bool IsDetect { get; set; }
        public bool IsExcessVol { get; set; }
        public bool IsFollow { get; set; }
        public bool IsLeadVol { get; set; }
        public bool IsMix { get; set; }
        public bool IsMixFollow { get; set; }
        public bool IsMultiAspirate { get; set; }
        public bool IsReDetect { get; set; }
        public float LeadVol { get; set; }
        public float LiquidErrorHandle { get; set; }
        public float[] LiquidZPositions { get; set; }
        public float MaxZPosition { get; set; }
        public int[] MixAspirateHeightMode { get; set; }
        public float[] MixAspirateHeightOffset { get; set; }
        public float[] MixAspirateOffsetX { get; set; }
        public float[] MixAspirateOffsetY { get; set; }
        public float[] MixAspirateSpeed { get; set; }
        public int[] MixDispenseHeightMode { get; set; }
        public float[] MixDispenseHeightOffset { get; set; }
        public float[] MixDispenseOffsetX { get; set; }
        public float[] MixDispenseOffsetY { get; set; }
        public float[] MixDispenseSpeed { get; set; }
        public int MixStepCount { get; set; }
        public int MixTimes { get; set; }
        public float MixVolume { get; set; }
        public float[] MultiAspirateOffsetX { get; set; }
        public float[] MultiAspirateOffsetY { get; set; }
        public int MultiAspirateTimes { get; set; }
        public int PreAspirateDelay { get; set; }
        public int ReDetectTimes { get; set; }
        public float State { get; set; }
        public float[] SubLiquidZPosition { get; set; }
        public int TipNum { get; set; }
        public float[] TipSpacing { get; set; }
        public float TipXPosition { get; set; }
        public int[] TipsIndex { get; set; }
        public float TravelZAccSpeed { get; set; }
        public float TravelZDecSpeed { get; set; }
        public float TravelZMoveSpeed { get; set; }
        /// <summary>
        /// Volume is its own store, apart from Volumes and AspVolumes. HasInvalidValue examines
        /// only Volumes, so a NaN in Volume is not reported.
        /// </summary>
        public float[] Volume { get; set; }
        public float XPosition { get; set; }
        public float YPosition { get; set; }
        public float ZInSpeed { get; set; }
        public float ZOutSpeed { get; set; }
        public float ZPosition { get; set; }
        /// <summary>
        /// The properties of this second group are separate auto-properties as well. Setting one,
        /// such as ChannelCount or MixCycles, leaves look-alikes elsewhere in the class unchanged,
        /// such as TipCount, MixTimes or MixCount.
        /// </summary>
        public bool AirAfterDetect { get; set; }
        public int ArmID { get; set; }
        public bool AspirateCheckEnabled { get; set; }
        public float AspirateFlowRate { get; set; }
        public float AverageZ { get; set; }
        public float BottomZ { get; set; }
        public int ChannelCount { get; set; }
        public bool CheckAirEnabled { get; set; }
        public float[] CheckAirThresholds { get; set; }
        public bool CheckClotEnabled { get; set; }
        public float[] CheckClotThresholds { get; set; }
        public bool CheckEmptyEnabled { get; set; }
        public float[] CheckEmptyThresholds { get; set; }
        public bool ConditioningEnabled { get; set; }
        public float ConditioningVolume { get; set; }
        public float DetectErrorHandling { get; set; }
        public float DetectMethod { get; set; }
        public int DetectRetryTimes { get; set; }
        public float DetectSensitivity { get; set; }
        public float DispenseFlowRate { get; set; }
        public int LeadingAirDelay { get; set; }
        public bool LeadingAirEnabled { get; set; }
        public float LeadingAirVolume { get; set; }
        public float LimitZ { get; set; }
        public bool LiquidDetectEnabled { get; set; }
        public float[] MixAspirateFlowRates { get; set; }
        public float[] MixAspirateOffsets { get; set; }
        public float[] MixAspirateRefs { get; set; }
        public float[] MixAspirateXPercents { get; set; }
        public float[] MixAspirateYPercents { get; set; }
        public int MixCycles { get; set; }
        public float[] MixDispenseFlowRates { get; set; }
        public float[] MixDispenseOffsets { get; set; }
        public float[] MixDispenseRefs { get; set; }
        public float[] MixDispenseXPercents { get; set; }
        public float[] MixDispenseYPercents { get; set; }
        public bool MixEnabled { get; set; }
        public int MixPositionCount { get; set; }
        public bool MixTrackLiquid { get; set; }
        public bool MultiPositionEnabled { get; set; }
        public int PositionCount { get; set; }
        public float PositionX { get; set; }
        public float[] PositionXPercents { get; set; }
        public float PositionY { get; set; }
        public float[] PositionYPercents { get; set; }
        public bool PreExcessEnabled { get; set; }
        public float PreExcessVolume { get; set; }
        public int RunCount { get; set; }
        public float SpecialSpeed { get; set; }
        public float[] StartZ { get; set; }
        public int StepID { get; set; }
        public float StopFlowRate { get; set; }
        public float SubmergeDepth { get; set; }
        public int[] TipIDs { get; set; }
        public float[] TipsSpacing { get; set; }
        public float TopZ { get; set; }
        public int TouchOffDelay { get; set; }
        public float TouchOffDistance { get; set; }
        public bool TouchOffEnabled { get; set; }
        public int TouchOffMode { get; set; }
        public float TouchOffXPercent { get; set; }
        public float TouchOffYPercent { get; set; }
        public int TrackLiquid { get; set; }
        public float TrackingRatio { get; set; }
        public int TrailingAirDelay { get; set; }
        public bool TrailingAirEnabled { get; set; }
        public float TrailingAirVolume { get; set; }
        /// <summary>
        /// Volumes is the array HasInvalidValue scans; a null Volumes counts as valid there, and so
        /// does an empty one, since Any returns false.
        /// </summary>
        public float[] Volumes { get; set; }
        public float WellDiameter { get; set; }
        public float[] ZMAntAdvanceValue { get; set; }
        public float ZMax { get; set; }
        public float ZRetractSpeed { get; set; }
        public float ZSpeed { get; set; }
    

        /// <summary>
        /// From here to WellSpacing no property has storage of its own: each reads and writes a
        /// field of the partial class, and JsonIgnore keeps Newtonsoft.Json from writing or filling
        /// the value under this name. Several fields are reached by two names in this file, so
        /// writing either one changes both.
        /// </summary>
        [JsonIgnore] public int ArmId { get => armId; set => armId = value; }
        /// <summary>
        /// TipIds and tabIndex return the same channelId array. Assigning through one replaces the
        /// array for both, and an element written through one is seen through the other.
        /// </summary>
        [JsonIgnore] public int[] TipIds { get => channelId; set => channelId = value; }
        /// <summary>
        /// TipCount shares channelCount with tipNum, whereas the int TipNum and ChannelCount
        /// auto-properties are other stores and are not updated by it.
        /// </summary>
        [JsonIgnore] public int TipCount { get => channelCount; set => channelCount = value; }
        /// <summary>
        /// AspirateZList is the zAxisVal array, also reached as Zoffset, and it is the second array
        /// HasInvalidValue scans for NaN or infinity.
        /// </summary>
        [JsonIgnore] public float[] AspirateZList { get => zAxisVal; set => zAxisVal = value; }
        /// <summary>
        /// SafeZ and AspirateZ are one value, basezAxisVal.
        /// </summary>
        [JsonIgnore] public float SafeZ { get => basezAxisVal; set => basezAxisVal = value; }
        /// <summary>
        /// MixCount and reTry both hold mixCount, so setting reTry also changes MixCount. MixTimes
        /// and MixCycles are unrelated stores.
        /// </summary>
        [JsonIgnore] public int MixCount { get => mixCount; set => mixCount = value; }
        /// <summary>
        /// MixAspirateOffset shares mixAspirateDistance with awayDistance, and MixDispenseOffset
        /// shares mixDispenseDistance with distance.
        /// </summary>
        [JsonIgnore] public float MixAspirateOffset { get => mixAspirateDistance; set => mixAspirateDistance = value; }
        [JsonIgnore] public float MixDispenseOffset { get => mixDispenseDistance; set => mixDispenseDistance = value; }
        /// <summary>
        /// The two position modes share their fields with liquidType and liquidLoadingMode
        /// respectively, so those names read whatever mode was set here.
        /// </summary>
        [JsonIgnore] public int MixAspiratePosMode { get => mixAspiratePositionValue; set => mixAspiratePositionValue = value; }
        [JsonIgnore] public int MixDispensePosMode { get => mixDispensePositionValue; set => mixDispensePositionValue = value; }
        [JsonIgnore] public float WellSpacing { get => yChannelGapVal; set => yChannelGapVal = value; }
        /// <summary>
        /// From here to SpeedY the members are plain auto-properties again and are included in
        /// JSON.
        /// </summary>
        public bool StartAspirateLiquidVolume { get; set; }
        public bool IsEnteringLiquid { get; set; }
        public float EnteringLiquidVolume { get; set; }
        public int EnteringLiquidDelay { get; set; }
        public float PremiumVolume { get; set; }
        public int PremiumDelay { get; set; }
        /// <summary>
        /// IsExcess and ExcessVolume do not feed or follow IsExcessVol, ExcessVol, PreExcessEnabled
        /// or HasExcessVolume; each flag and volume pair is set on its own.
        /// </summary>
        public bool IsExcess { get; set; }
        public float ExcessVolume { get; set; }
        public float ExcessZOffset { get; set; }
        public bool IsJet { get; set; }
        public float JetLiquidVolume { get; set; }
        /// <summary>
        /// IsTouchOff is a separate flag from TouchOffEnabled, and TouchOffPosition is separate
        /// from TouchOffMode.
        /// </summary>
        public bool IsTouchOff { get; set; }
        public int TouchOffPosition { get; set; }
        public float TouchOffOffset { get; set; }
        public float TouchOffZOffset { get; set; }
        public int OffsetSpeed { get; set; }
        public float OffsetComeSpeed { get; set; }
        public float RoundSpeed { get; set; }
        public float SpeedX { get; set; }
        public float SpeedY { get; set; }
        /// <summary>True when a volume or a Z height is not a finite number.</summary>
        [JsonIgnore]
        public bool HasInvalidValue =>
            (Volumes != null && Volumes.Any(v => float.IsNaN(v) || float.IsInfinity(v)))
            || (zAxisVal != null && zAxisVal.Any(v => float.IsNaN(v) || float.IsInfinity(v)));
    

        /// <summary>
        /// xPos and yPos are the only names here for xAxisVal and yAxisVal. XPosition, YPosition,
        /// PositionX and PositionY are auto-properties that stay unchanged when these are set.
        /// </summary>
        [JsonIgnore] public float xPos { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float yPos { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public int[] tabIndex { get => channelId; set => channelId = value; }
        [JsonIgnore] public int tipNum { get => channelCount; set => channelCount = value; }
        /// <summary>
        /// Zoffset is the same per-channel array as AspirateZList. Replacing it here changes what
        /// HasInvalidValue examines.
        /// </summary>
        [JsonIgnore] public float[] Zoffset { get => zAxisVal; set => zAxisVal = value; }
        /// <summary>
        /// pipettingLength is the only name here over pAxisVal. The auto-property
        /// pipettingLengthMin is not derived from it.
        /// </summary>
        [JsonIgnore] public float[] pipettingLength { get => pAxisVal; set => pAxisVal = value; }
        [JsonIgnore] public float AspirateZ { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float velMax { get => aspirateSpeed; set => aspirateSpeed = value; }
        [JsonIgnore] public float acc { get => aspirateAcceleration; set => aspirateAcceleration = value; }
        [JsonIgnore] public float dec { get => aspirateDeceleration; set => aspirateDeceleration = value; }
        [JsonIgnore] public float LQZSpeed { get => aspirateEnterSpeed; set => aspirateEnterSpeed = value; }
        [JsonIgnore] public float velMax1 { get => aspirateOutSpeed; set => aspirateOutSpeed = value; }
        /// <summary>
        /// The flag, value and delay of each group below live in separate fields. Clearing isCircle
        /// therefore does not reset circleVol or circleDelay.
        /// </summary>
        [JsonIgnore] public bool isCircle { get => isBeforeAir; set => isBeforeAir = value; }
        [JsonIgnore] public float circleVol { get => beforeAirpAxisVal; set => beforeAirpAxisVal = value; }
        [JsonIgnore] public int circleDelay { get => beforeAirDelay; set => beforeAirDelay = value; }
        /// <summary>
        /// isCounting and countingLengthMax have no delay alias here. Their companion field
        /// afterAirDelay is reached only through aspirationBackDelay.
        /// </summary>
        [JsonIgnore] public bool isCounting { get => isAfterAir; set => isAfterAir = value; }
        [JsonIgnore] public float countingLengthMax { get => afterAirpAxisVal; set => afterAirpAxisVal = value; }
        [JsonIgnore] public bool isCheckPreLiquid { get => isIncLiquidBefore; set => isIncLiquidBefore = value; }
        [JsonIgnore] public float preLiquidLength { get => IncLiquidBeforepAxisVal; set => IncLiquidBeforepAxisVal = value; }
        [JsonIgnore] public int preLiquidDelay { get => beforeAspirateDelay; set => beforeAspirateDelay = value; }
        /// <summary>
        /// isAspirationBack and AspirationBackMel read the IncLiquidAfter fields, while
        /// aspirationBackDelay reads afterAirDelay.
        /// </summary>
        [JsonIgnore] public bool isAspirationBack { get => isIncLiquidAfter; set => isIncLiquidAfter = value; }
        [JsonIgnore] public float AspirationBackMel { get => IncLiquidAfterpAxisVal; set => IncLiquidAfterpAxisVal = value; }
        [JsonIgnore] public int aspirationBackDelay { get => afterAirDelay; set => afterAirDelay = value; }
        /// <summary>
        /// liquidLoading writes mixvolume. The MixVolume auto-property is a different store, and
        /// isLiquidLoading is the isMix field, not IsMix or MixEnabled.
        /// </summary>
        [JsonIgnore] public bool isLiquidLoading { get => isMix; set => isMix = value; }
        [JsonIgnore] public float liquidLoading { get => mixvolume; set => mixvolume = value; }
        [JsonIgnore] public int reTry { get => mixCount; set => mixCount = value; }
        /// <summary>
        /// liquidType is the same int as MixAspiratePosMode.
        /// </summary>
        [JsonIgnore] public int liquidType { get => mixAspiratePositionValue; set => mixAspiratePositionValue = value; }
        /// <summary>
        /// awayDistance is the same value as MixAspirateOffset. liquidLoadingSpeed is the only name
        /// here for mixAspirateSpeed.
        /// </summary>
        [JsonIgnore] public float awayDistance { get => mixAspirateDistance; set => mixAspirateDistance = value; }
        [JsonIgnore] public float liquidLoadingSpeed { get => mixAspirateSpeed; set => mixAspirateSpeed = value; }
        /// <summary>
        /// liquidLoadingMode is MixDispensePosMode, and distance is MixDispenseOffset, so these
        /// pairs always read alike.
        /// </summary>
        [JsonIgnore] public int liquidLoadingMode { get => mixDispensePositionValue; set => mixDispensePositionValue = value; }
        [JsonIgnore] public float distance { get => mixDispenseDistance; set => mixDispenseDistance = value; }
        /// <summary>
        /// isTipCheck is the isKnockWall field, unrelated to the IsCheckTip auto-property.
        /// </summary>
        [JsonIgnore] public bool isTipCheck { get => isKnockWall; set => isKnockWall = value; }
        /// <summary>
        /// tipCheckX and tipY read different fields: tipCheckX is an int from knockDirection, and
        /// tipY is a float from knockWellxOryAxisVal.
        /// </summary>
        [JsonIgnore] public int tipCheckX { get => knockDirection; set => knockDirection = value; }
        [JsonIgnore] public int tipCheckSpeed { get => knockSpeed; set => knockSpeed = value; }
        [JsonIgnore] public int tipCheckDelay { get => knockWallDelay; set => knockWallDelay = value; }
        [JsonIgnore] public float tipY { get => knockWellxOryAxisVal; set => knockWellxOryAxisVal = value; }
        [JsonIgnore] public float tipCheckHeight { get => knockWellzAxisVal; set => knockWellzAxisVal = value; }
        /// <summary>
        /// tipCheckZ and tipCheckZ2 sit on two different fields, wellzAxisVal and
        /// wellBottomzAxisVal.
        /// </summary>
        [JsonIgnore] public float tipCheckZ { get => wellzAxisVal; set => wellzAxisVal = value; }
        [JsonIgnore] public float tipCheckZ2 { get => wellBottomzAxisVal; set => wellBottomzAxisVal = value; }

        // Values the SH aspirate reads or writes that have no first name.
        public float pipettingLengthMin { get; set; }
        /// <summary>
        /// countingHeight is a plain auto-property, not tied to isCounting or countingLengthMax.
        /// </summary>
        public float countingHeight { get; set; }
        public bool isReTeach { get; set; }
        /// <summary>
        /// Nothing in this file derives tipsPosZAvg or tipsPosZFirst from tipsPosZ. Each must be
        /// set on its own, so they can disagree.
        /// </summary>
        public float tipsPosZAvg { get; set; }
        public float tipsPosZFirst { get; set; }
        public float[] tipsPosZ { get; set; }
    
    

        /// <summary>
        /// The members of this last group are plain auto-properties that go through JSON.
        /// AspVolumes is yet another volume array that HasInvalidValue does not check.
        /// </summary>
        public float AspA { get; set; }
        public float AspD { get; set; }
        public float AspV { get; set; }
        public float[] AspVolumes { get; set; }
        public int AspirateTimes { get; set; }
        public float CrossArea { get; set; }
        public float DetectAcc { get; set; }
        public int DetectFailStrategy { get; set; }
        public int DetectType { get; set; }
        public float FollowDepth { get; set; }
        public bool HasDownHop { get; set; }
        public bool HasExcessVolume { get; set; }
        /// <summary>
        /// HasLeadingAirGap and LeadingAirGap are separate from LeadingAirEnabled,
        /// LeadingAirVolume, IsLeadVol and LeadVol. The same holds for the trailing air gap pair
        /// and TrailingAirEnabled.
        /// </summary>
        public bool HasLeadingAirGap { get; set; }
        public bool HasReturnVolume { get; set; }
        public bool HasTrailingAirGap { get; set; }
        public int HopDelay { get; set; }
        public float HopHeight { get; set; }
        public int HopMode { get; set; }
        public int HopSpeed { get; set; }
        public float HopXPercent { get; set; }
        public float HopYPercent { get; set; }
        public bool IsMixMove { get; set; }
        public bool IsSOPAL { get; set; }
        public float LeadingAirGap { get; set; }
        public int LeadingAirGapDelay { get; set; }
        public int LiquidCheckMode { get; set; }
        /// <summary>
        /// MaxZ, MaxZPosition, ZMax and LimitZ are four independent stores.
        /// </summary>
        public float MaxZ { get; set; }
        public int MixAspZMode { get; set; }
        public float MixAspZOffset { get; set; }
        public float MixBreakoffSpeed { get; set; }
        public int MixDispZMode { get; set; }
        public float MixDispZOffset { get; set; }
        public float MixSpeed { get; set; }
        /// <summary>
        /// RetryTimes is not linked to DetectRetryTimes, ReDetectTimes or reTry.
        /// </summary>
        public int RetryTimes { get; set; }
        public float ReturnVolume { get; set; }
        public int RunMode { get; set; }
        public float[] SeparationDistances { get; set; }
        public float StartZBeforeAspirator { get; set; }
        public float SucceedSurfaceX { get; set; }
        public float SucceedSurfaceY { get; set; }
        /// <summary>
        /// SucceedSurfaceZ and SucceedSurfaceZs are not kept in step by any code here.
        /// </summary>
        public float SucceedSurfaceZ { get; set; }
        public float[] SucceedSurfaceZs { get; set; }
        public float TrailingAirGap { get; set; }
        public int TrailingAirGapDelay { get; set; }
        /// <summary>
        /// XPercents and YPercents are separate from PositionXPercents and PositionYPercents.
        /// </summary>
        public float[] XPercents { get; set; }
        public float[] YPercents { get; set; }
        /// <summary>
        /// The callback has no invoker in this file. JsonIgnore keeps the delegate out of JSON, so
        /// a deserialized instance never receives one from JSON.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore] public System.Action<float[], object> TipAxisPosChanged { get; set; }
    
    }

    // Names the NucleicAcid_1 / NucleicAcid_2 / mRNA machines read. An alias reads and writes
    // the property of the first name (one store per value); the others are values only these
    // machines take.

    // Names MachineSH (Choice_SH) reads. An alias reads and writes the existing member (one store
    // per value); the others are values only this machine takes.

    // Second names that MachineBase.Aspirate(AspirateMParamSH) reads; each one reads and writes
    // the property of the first name, so there is one store per value.
}
