// Values the T400 machine (MachineT400) reads from this parameter.
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class DispenseMParamSH
    {
        [JsonIgnore] public int ArmId { get => armId; set => armId = value; }
        public float Acc { get; set; }
        public float AirPressureLimit { get; set; }
        public float BlowOutVolume { get; set; }
        public float[] BubbleCheckLevels { get; set; }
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
        public int MultiPointCount { get; set; }
        public float[] MultiPointXPercents { get; set; }
        public int[] MultiPointYPercents { get; set; }
        public float RunState { get; set; }
        public float SafeZ { get; set; }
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
        public float safeHeight { get; set; }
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
    

        [JsonIgnore] public int[] TipIds { get => channelId; set => channelId = value; }
        [JsonIgnore] public float PosX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float PosY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float[] DispenseZs { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float BottomZ { get => wellBottomzAxisVal; set => wellBottomzAxisVal = value; }
        [JsonIgnore] public float LiquidZ { get => mixzAxisVal; set => mixzAxisVal = value; }
        [JsonIgnore] public int MixCount { get => mixCount; set => mixCount = value; }
        [JsonIgnore] public float MixAspirateOffset { get => mixAspirateDistance; set => mixAspirateDistance = value; }
        [JsonIgnore] public float MixDispenseOffset { get => mixDispenseDistance; set => mixDispenseDistance = value; }
        [JsonIgnore] public int MixAspirateMode { get => mixAspiratePositionValue; set => mixAspiratePositionValue = value; }
        [JsonIgnore] public int MixDispenseMode { get => mixDispensePositionValue; set => mixDispensePositionValue = value; }
        [JsonIgnore] public float MixAspirateSpeed { get => mixAspirateSpeed; set => mixAspirateSpeed = value; }
        [JsonIgnore] public float MixDispenseSpeed { get => mixDispenseSpeed; set => mixDispenseSpeed = value; }
        [JsonIgnore] public float DispenseSpeed { get => dispenseSpeed; set => dispenseSpeed = value; }
        [JsonIgnore] public int DispenseDelay { get => dispenseDelay; set => dispenseDelay = value; }
        [JsonIgnore] public bool IsPreAir { get => isBeforeAir; set => isBeforeAir = value; }
        [JsonIgnore] public float PreAirVolume { get => beforeAirpAxisVal; set => beforeAirpAxisVal = value; }
        [JsonIgnore] public bool IsPostAir { get => isAfterAir; set => isAfterAir = value; }
        [JsonIgnore] public float PostAirVolume { get => afterAirpAxisVal; set => afterAirpAxisVal = value; }
        [JsonIgnore] public float TipSpan { get => yChannelGapVal; set => yChannelGapVal = value; }
        public bool IsSyncMode { get; set; }
        public float StartSpeed { get; set; }
        public float StopSpeed { get; set; }
        public float ZSpeed { get; set; }
        public bool IsCheck { get; set; }
        public int CheckDirection { get; set; }
        public float CheckDistance { get; set; }
        public float CheckOffset { get; set; }
        public float CheckSpeed { get; set; }
        public int CheckDelay { get; set; }
        public float containerWellsHeight { get; set; }
        public float[] wellPositionZs { get; set; }
        public float wellz0 { get; set; }
    

        [JsonIgnore] public int TargetPos { get => armId; set => armId = value; }
        [JsonIgnore] public int[] DestPos { get => channelId; set => channelId = value; }
        [JsonIgnore] public int TipCount { get => channelCount; set => channelCount = value; }
        [JsonIgnore] public float[] DestPosTargetValue { get => pAxisVal; set => pAxisVal = value; }
        [JsonIgnore] public float[] DestPosTargetValueMaxLimt { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float DestPosTargetValueOffsetX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float DestPosTargetValueOffsetY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float SafeHeight { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float LiftHeight { get => wellzAxisVal; set => wellzAxisVal = value; }
        [JsonIgnore] public bool IsZEnableShootOffset { get => isBeforeAir; set => isBeforeAir = value; }
        [JsonIgnore] public float ZOffsetValue { get => beforeAirpAxisVal; set => beforeAirpAxisVal = value; }
        [JsonIgnore] public bool IsTipOffsetHeightCalibration { get => isAfterAir; set => isAfterAir = value; }
        [JsonIgnore] public float TipOffsetHeigh { get => afterAirpAxisVal; set => afterAirpAxisVal = value; }
        [JsonIgnore] public float IncVelocity { get => dispenseSpeed; set => dispenseSpeed = value; }
        [JsonIgnore] public float DecVelocity { get => dispenseAcceleration; set => dispenseAcceleration = value; }
        [JsonIgnore] public float UniformVelocity { get => dispenseDeceleration; set => dispenseDeceleration = value; }
        [JsonIgnore] public float ZVelocity { get => dispenseEnterSpeed; set => dispenseEnterSpeed = value; }
        [JsonIgnore] public float ZReturnVelocity { get => dispenseOutSpeed; set => dispenseOutSpeed = value; }
        [JsonIgnore] public int ShootAfterSleepTime { get => dispenseDelay; set => dispenseDelay = value; }
        [JsonIgnore] public bool IsNeedMix { get => isMix; set => isMix = value; }
        [JsonIgnore] public int PreMixTimes { get => mixCount; set => mixCount = value; }
        [JsonIgnore] public float PreMixCapcity { get => mixvolume; set => mixvolume = value; }
        [JsonIgnore] public float UVDosingBaseline { get => mixzAxisVal; set => mixzAxisVal = value; }
        [JsonIgnore] public float BottomDosingBaseline { get => wellBottomzAxisVal; set => wellBottomzAxisVal = value; }
        [JsonIgnore] public int AspPosType { get => mixAspiratePositionValue; set => mixAspiratePositionValue = value; }
        [JsonIgnore] public float TargetDosingX { get => mixAspirateDistance; set => mixAspirateDistance = value; }
        [JsonIgnore] public float PreMixAspVelocity { get => mixAspirateSpeed; set => mixAspirateSpeed = value; }
        [JsonIgnore] public int DispensePosType { get => mixDispensePositionValue; set => mixDispensePositionValue = value; }
        [JsonIgnore] public float TargetDosingY { get => mixDispenseDistance; set => mixDispenseDistance = value; }
        [JsonIgnore] public float PreMixDispenseVelocity { get => mixDispenseSpeed; set => mixDispenseSpeed = value; }
        [JsonIgnore] public bool IsNeedStirAfterShooting { get => isKnockWall; set => isKnockWall = value; }
        [JsonIgnore] public int StirDirection { get => knockDirection; set => knockDirection = value; }
        [JsonIgnore] public float StirVelocity { get => knockSpeed; set => knockSpeed = value; }
        [JsonIgnore] public int StirSleepTime { get => knockWallDelay; set => knockWallDelay = value; }
        [JsonIgnore] public float StirHeightOffset { get => knockWellzAxisVal; set => knockWellzAxisVal = value; }
        [JsonIgnore] public float ScanOffsetValue { get => knockWellxOryAxisVal; set => knockWellxOryAxisVal = value; }
        [JsonIgnore] public bool IsUseMorePreDiscardBallConfig { get => enableRecycle; set => enableRecycle = value; }
        [JsonIgnore] public float PreDiscardCapacity { get => recycleVolume; set => recycleVolume = value; }
        [JsonIgnore] public bool IsNeedCheckAfterShooting { get => isCheckDispense; set => isCheckDispense = value; }

        // Values the SH dispense reads or writes that have no first name.
        public bool IsUseEditTipLength { get; set; }
        public float AspShootTipADCThreshold { get; set; }
        public float BareFirstShootSingleCapacity { get; set; }
        public float BareSecondShootAvgCapacity { get; set; }
        public float[] BareSecondShootCapacityAry { get; set; }
    
    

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
    
    }

    // Names the NucleicAcid_1 / NucleicAcid_2 / mRNA machines read. An alias reads and writes
    // the property of the first name (one store per value); the others are values only these
    // machines take.

    // Names MachineSH (Choice_SH) reads. An alias reads and writes the existing member (one store
    // per value); the others are values only this machine takes.

    // Second names that MachineBase.Dispense(DispenseMParamSH) reads; each one reads and writes
    // the property of the first name, so there is one store per value.
}
