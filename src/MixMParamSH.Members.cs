// Values the T400 machine (MachineT400) reads from this parameter.
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DriverLib.Engine
{
    public partial class MixMParamSH
    {
        /// <summary>
        /// ArmId is an alias over the inherited armId store. curArmId, ArmID and IsArmIDsEmpty use
        /// the same field, so a write through any one of them is seen by all. JsonIgnore keeps the
        /// aliases out of the JSON text.
        /// </summary>
        [JsonIgnore] public int ArmId { get => armId; set => armId = value; }
        /// <summary>
        /// From here to ZPositions each property has its own store and no JsonIgnore, so each
        /// appears in the JSON. None is tied to an inherited field, so MixVolume here and the
        /// Volume alias further down hold different values.
        /// </summary>
        public float AirVolume { get; set; }
        /// <summary>
        /// The arrays in this block have no initializer and start null, so code that indexes them
        /// needs them set first.
        /// </summary>
        public float[] AspirateDepths { get; set; }
        public int[] AspirateHeightModes { get; set; }
        public float[] AspirateSpeeds { get; set; }
        public float[] AspirateXOffsets { get; set; }
        public float[] AspirateYOffsets { get; set; }
        public int ChannelCount { get; set; }
        public int[] Channels { get; set; }
        public float[] DispenseDepths { get; set; }
        public int[] DispenseHeightModes { get; set; }
        public float[] DispenseSpeeds { get; set; }
        public float[] DispenseXOffsets { get; set; }
        public float[] DispenseYOffsets { get; set; }
        public float FollowDistance { get; set; }
        public int FollowMode { get; set; }
        public float FollowRatio { get; set; }
        public int IsComplateMove { get; set; }
        public bool IsFollow { get; set; }
        public bool IsLiquidDetect { get; set; }
        public bool IsPlungerReset { get; set; }
        public float LiqDetEndZ { get; set; }
        public int LiqDetFailMode { get; set; }
        public float LiqDetMoveSpeed { get; set; }
        public int LiqDetRetryTimes { get; set; }
        public float LiqDetSensitivity { get; set; }
        public float LiqDetStartZ { get; set; }
        public float LiqDetThreshold { get; set; }
        public float[] LiquidLevels { get; set; }
        /// <summary>
        /// MixTimes is its own store. The lower-case mixTimes further down aliases mixCount, so the
        /// two can hold different counts.
        /// </summary>
        public int MixTimes { get; set; }
        public float MixVolume { get; set; }
        public float[] Spacings { get; set; }
        public int StepCount { get; set; }
        /// <summary>
        /// TipVolume is separate from the tipVolume field that tipVol and LiquidVolume alias.
        /// </summary>
        public float TipVolume { get; set; }
        public float TipX { get; set; }
        public float TravelHeight { get; set; }
        /// <summary>
        /// WellDiameter is an independent store. Radius reads and writes the inherited wellDiameter
        /// field, not this property.
        /// </summary>
        public float WellDiameter { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public float ZAverage { get; set; }
        public float[] ZBottoms { get; set; }
        public float ZLimit { get; set; }
        public float ZTop { get; set; }
        public float[] ArmAspirateAmplitudes { get; set; }
        public float[] ArmDispenseAmplitudes { get; set; }
        public float[] AspirateZDistances { get; set; }
        public int[] AspirateZModes { get; set; }
        /// <summary>
        /// ChannelList and Channels each have their own store, apart from the channelId field
        /// behind TipsNO, Columns, RowCols, TipOrders and fvMixTipIndexList.
        /// </summary>
        public List<int> ChannelList { get; set; }
        public float DetectEndZ { get; set; }
        public int DetectMode { get; set; }
        public float DetectSensitivity { get; set; }
        public float DetectStartZ { get; set; }
        public float[] DispenseZDistances { get; set; }
        public int[] DispenseZModes { get; set; }
        public float ErrorHandling { get; set; }
        public bool IsTracking { get; set; }
        public bool LiquidDetect { get; set; }
        public float MixZ { get; set; }
        public float PositionX { get; set; }
        public float PositionY { get; set; }
        public bool ReDetect { get; set; }
        public int RunCount { get; set; }
        /// <summary>
        /// SafeZ has its own store. SafeHeight, TravelZ, ZMax and airGap share the inherited
        /// basezAxisVal instead.
        /// </summary>
        public float SafeZ { get; set; }
        public float ShakeRange { get; set; }
        public float[] TipAspirateAmplitudes { get; set; }
        public float TipCapacity { get; set; }
        public float[] TipDispenseAmplitudes { get; set; }
        /// <summary>
        /// TipOffsetList and TipOffsets are two separate stores, and writing one does not fill the
        /// other.
        /// </summary>
        public List<float> TipOffsetList { get; set; }
        public float[] TipOffsets { get; set; }
        public float[] ZPositions { get; set; }
    

        /// <summary>
        /// The same inherited fields are aliased again in later blocks under other names, so every
        /// name for one field reads the last value written through any of them.
        /// </summary>
        [JsonIgnore] public int curArmId { get => armId; set => armId = value; }
        [JsonIgnore] public int[] fvMixTipIndexList { get => channelId; set => channelId = value; }
        [JsonIgnore] public float xPosFv { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float yPosFv { get => yAxisVal; set => yAxisVal = value; }
        /// <summary>
        /// endZs returns the zAxisVal array itself. TubeZs, Altitudes, Rows and TipPosZ return that
        /// same array, so changing an element through one name changes it for all.
        /// </summary>
        [JsonIgnore] public float[] endZs { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float fvStartZ { get => wellzAxisVal; set => wellzAxisVal = value; }
        /// <summary>
        /// airGap aliases basezAxisVal, so an air gap written here also changes the height read as
        /// TravelZ, ZMax and SafeHeight.
        /// </summary>
        [JsonIgnore] public float airGap { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float Aspirating { get => mixvolume; set => mixvolume = value; }
        [JsonIgnore] public int mixTimes { get => mixCount; set => mixCount = value; }
        /// <summary>
        /// tipSpacing is a float over yChannelGapVal, shared with RowPitch. The capitalised
        /// TipSpacing is a float[] over yChannelUnequalGapVal, so they are separate values.
        /// </summary>
        [JsonIgnore] public float tipSpacing { get => yChannelGapVal; set => yChannelGapVal = value; }
        [JsonIgnore] public float tipVol { get => tipVolume; set => tipVolume = value; }
        /// <summary>
        /// From here to interruptCammand the properties are plain stores and are written to JSON.
        /// </summary>
        public bool isMatrix { get; set; }
        public float highSpeedFirstStepSpeed { get; set; }
        public float preHighSpeedFirstStepSpeed { get; set; }
        public int preShakeDir { get; set; }
        public float shakeOffset { get; set; }
        public int siftingDir { get; set; }
        public float siftingOffset { get; set; }
        public float fvStarPosX { get; set; }
        public float fvStarPosY { get; set; }
        public float[] fvStarPosesZ { get; set; }
        public InterruptCammand interruptCammand { get; set; }
    

        [JsonIgnore] public int[] RowCols { get => channelId; set => channelId = value; }
        [JsonIgnore] public float BaseVol { get => mixvolume; set => mixvolume = value; }
        [JsonIgnore] public int RepeatCycle { get => mixCount; set => mixCount = value; }
        [JsonIgnore] public float[] TubeZs { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float CorrectionOffsetX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float CorrectionOffsetY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float BottomZ { get => wellBottomzAxisVal; set => wellBottomzAxisVal = value; }
        [JsonIgnore] public float LiquidZ { get => wellzAxisVal; set => wellzAxisVal = value; }
        [JsonIgnore] public float TravelZ { get => basezAxisVal; set => basezAxisVal = value; }
        /// <summary>
        /// FollowLiquid and IsLiquidFollow share isMixFollowup. IsFollow, liquidfollow and
        /// IsTracking each have a store of their own.
        /// </summary>
        [JsonIgnore] public bool FollowLiquid { get => isMixFollowup; set => isMixFollowup = value; }
        [JsonIgnore] public float FollowSpeed { get => followupSpeed; set => followupSpeed = value; }
        [JsonIgnore] public float RowPitch { get => yChannelGapVal; set => yChannelGapVal = value; }
        /// <summary>
        /// IsPickupTip aliases isSurvey, the same field as IsLiquidDetection, so setting one to
        /// true makes the other true.
        /// </summary>
        [JsonIgnore] public bool IsPickupTip { get => isSurvey; set => isSurvey = value; }
        /// <summary>
        /// TipCornerOffsetX and TipCornerOffsetY read and write surveyInitzVal and surveyMaxzVal.
        /// </summary>
        [JsonIgnore] public float TipCornerOffsetX { get => surveyInitzVal; set => surveyInitzVal = value; }
        [JsonIgnore] public float TipCornerOffsetY { get => surveyMaxzVal; set => surveyMaxzVal = value; }
        [JsonIgnore] public float DetectSpeed { get => surveySpeed; set => surveySpeed = value; }
        [JsonIgnore] public int RetryCount { get => surveyRetryCount; set => surveyRetryCount = value; }
        /// <summary>
        /// Mode casts the stored int to MIXM on read and back on write. The cast does not check
        /// range, so any int in surveyFailHandleType comes back as a MIXM value, even one no member
        /// has.
        /// </summary>
        [JsonIgnore] public MIXM Mode { get => (MIXM)surveyFailHandleType; set => surveyFailHandleType = (int)value; }
        /// <summary>
        /// TubeZDeltaRatio and ContainerArea share sectionalArea.
        /// </summary>
        [JsonIgnore] public float TubeZDeltaRatio { get => sectionalArea; set => sectionalArea = value; }
        /// <summary>
        /// PostVol and Reserve share beforeAirpAxisVal.
        /// </summary>
        [JsonIgnore] public float PostVol { get => beforeAirpAxisVal; set => beforeAirpAxisVal = value; }
        [JsonIgnore] public float LiquidVolume { get => tipVolume; set => tipVolume = value; }
        /// <summary>
        /// TipIterationByX and TipIterationByY share mixAspiratePositionValue and
        /// mixDispensePositionValue with AspirateHeightType and DispenseHeightType.
        /// </summary>
        [JsonIgnore] public int TipIterationByX { get => mixAspiratePositionValue; set => mixAspiratePositionValue = value; }
        [JsonIgnore] public int TipIterationByY { get => mixDispensePositionValue; set => mixDispensePositionValue = value; }
        /// <summary>
        /// PostOffsetVol and PostOffsetKvs share mixAspirateDistance and mixDispenseDistance with
        /// AspirateHeightOffset and DispenseHeightOffset.
        /// </summary>
        [JsonIgnore] public float PostOffsetVol { get => mixAspirateDistance; set => mixAspirateDistance = value; }
        [JsonIgnore] public float PostOffsetKvs { get => mixDispenseDistance; set => mixDispenseDistance = value; }
        /// <summary>
        /// Radius is held as a diameter. Setting Radius to 3.5 stores 7 in wellDiameter, and
        /// reading gives 7 / 2 = 3.5 back.
        /// </summary>
        [JsonIgnore] public float Radius { get => wellDiameter / 2; set => wellDiameter = value * 2; }
        /// <summary>
        /// This is true only when armId is 0. Any other value, negative ones included, gives false,
        /// and there is no setter.
        /// </summary>
        [JsonIgnore] public bool IsArmIDsEmpty => armId == 0;

        // Values the X3 mix reads that have no first name, and the heights it writes back.
        public bool IsLoopPickuptip { get; set; }
        /// <summary>
        /// These are plain stores and are written to JSON.
        /// </summary>
        public DriverLibrary.Point3D[] TubePlaneOffsets { get; set; }
        public float[] TubesZ { get; set; }
        public float CorrectionOffsetZ { get; set; }
        public float POffsetFromAxesXorY { get; set; }
    

        /// <summary>
        /// ArmID is a third alias of armId, next to ArmId and curArmId.
        /// </summary>
        [JsonIgnore] public int ArmID { get => armId; set => armId = value; }
        [JsonIgnore] public int[] TipOrders { get => channelId; set => channelId = value; }
        [JsonIgnore] public float OperationX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float OperationY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float[] Altitudes { get => zAxisVal; set => zAxisVal = value; }
        /// <summary>
        /// OperationZ shares wellzAxisVal with fvStartZ and LiquidZ.
        /// </summary>
        [JsonIgnore] public float OperationZ { get => wellzAxisVal; set => wellzAxisVal = value; }
        [JsonIgnore] public float ZMax { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public int CirculatedCount { get => mixCount; set => mixCount = value; }
        [JsonIgnore] public float CirculatedVolume { get => mixvolume; set => mixvolume = value; }
        [JsonIgnore] public float Reserve { get => beforeAirpAxisVal; set => beforeAirpAxisVal = value; }
        [JsonIgnore] public int AspirateHeightType { get => mixAspiratePositionValue; set => mixAspiratePositionValue = value; }
        [JsonIgnore] public float AspirateHeightOffset { get => mixAspirateDistance; set => mixAspirateDistance = value; }
        /// <summary>
        /// AspirateSpeed is a scalar over mixAspirateSpeed. AspirateSpeeds and aspiratespeed are
        /// two more separate stores.
        /// </summary>
        [JsonIgnore] public float AspirateSpeed { get => mixAspirateSpeed; set => mixAspirateSpeed = value; }
        [JsonIgnore] public int DispenseHeightType { get => mixDispensePositionValue; set => mixDispensePositionValue = value; }
        [JsonIgnore] public float DispenseHeightOffset { get => mixDispenseDistance; set => mixDispenseDistance = value; }
        [JsonIgnore] public float DispenseSpeed { get => mixDispenseSpeed; set => mixDispenseSpeed = value; }

        /// <summary>The parameter as JSON: the SH mix logs it and reads its working copy back from it.</summary>
        public override string ToString() => JsonConvert.SerializeObject(this);

        // Values the SH mix reads that have no first name.
        public float CirculatedSpeed { get; set; }
        /// <summary>
        /// IsInvalid is a plain store and is written to JSON.
        /// </summary>
        public bool IsInvalid { get; set; }
    
    

        /// <summary>
        /// In this lower-case block each property has its own store and is written to JSON. None
        /// aliases an inherited field, so arm is separate from armId and cycle from mixCount.
        /// </summary>
        public int LLDZPos { get; set; }
        public float LldOffsetX { get; set; }
        public float absoluteVolume { get; set; }
        public int architecture { get; set; }
        public int arm { get; set; }
        public float aspiratespeed { get; set; }
        public float bottomhigh { get; set; }
        public int cycle { get; set; }
        public int demove { get; set; }
        public int[] desenable { get; set; }
        public float desx { get; set; }
        public float desz { get; set; }
        /// <summary>
        /// deszpos, zpos and ZPositions are three separate float arrays.
        /// </summary>
        public float[] deszpos { get; set; }
        public bool detection { get; set; }
        public float dispensespeed { get; set; }
        public float followspeed { get; set; }
        public bool liquidfollow { get; set; }
        public float liquidhigh { get; set; }
        public float mixhigh { get; set; }
        public float[] mixvol { get; set; }
        public int search_number { get; set; }
        public bool searchenable { get; set; }
        public float srate { get; set; }
        public float srcx { get; set; }
        public float srcy { get; set; }
        public float stipzpos { get; set; }
        public int stop { get; set; }
        public float tip_calibration { get; set; }
        public float upspeed { get; set; }
        public float xoffset { get; set; }
        public float yoffset { get; set; }
        public float[] zpos { get; set; }
    
    

        /// <summary>The selected channels (1-based) and the mixing height of each.</summary>
        [JsonIgnore] public int[] Columns { get => channelId; set => channelId = value; }
        /// <summary>
        /// Rows returns the zAxisVal array, the same instance as TipPosZ and endZs.
        /// </summary>
        [JsonIgnore] public float[] Rows { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float X_OffSet { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float Y_OffSet { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float SafeHeight { get => basezAxisVal; set => basezAxisVal = value; }
        /// <summary>
        /// MixingTimes is one more alias of mixCount.
        /// </summary>
        [JsonIgnore] public int MixingTimes { get => mixCount; set => mixCount = value; }
        public bool IsMicroplate { get; set; }
        public float InitialPosZ { get; set; }
        public float AspirateZ { get; set; }
        public float OtherZParam { get; set; }
        public float MaxMixVolume { get; set; }
        public int DispenseMode { get; set; }
        public int MixDispenseMode { get; set; }
        public float FirstSecondVolume { get; set; }
        public float MixFirstSecondVolume { get; set; }
        public bool EnablePartialPipetting { get; set; }
        public bool EnableSOPAliquot { get; set; }
        public float RetractDistance { get; set; }
        public float AbsorbPos { get; set; }
        public float AirLiquidConductivityLimit { get; set; }
        public float PipetteSpeed { get; set; }
        public int ErrorHandlingMode { get; set; }
        public int ErrorHandlingCount { get; set; }
        public float TraceFactor { get; set; }
        public int TrackMode { get; set; }
        public float TrackLimit { get; set; }
        /// <summary>Written by the mix: the mean Y of the channel points and the first point's R.</summary>
        public float AverageSpacing { get; set; }
        /// <summary>
        /// RMinimumY is a plain store and is written to JSON.
        /// </summary>
        public float RMinimumY { get; set; }
    

        /// <summary>Channels (1-based) that mix, one height each in TipPosZ.</summary>
        [JsonIgnore] public int[] TipsNO { get => channelId; set => channelId = value; }
        [JsonIgnore] public float TipPosX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float TipPosY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float[] TipPosZ { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float[] TipSpacing { get => yChannelUnequalGapVal; set => yChannelUnequalGapVal = value; }
        /// <summary>Volume drawn and given back in each cycle, and the number of cycles.</summary>
        [JsonIgnore] public float Volume { get => mixvolume; set => mixvolume = value; }
        /// <summary>
        /// MixCycles shares mixCount with mixTimes, RepeatCycle, CirculatedCount and MixingTimes.
        /// </summary>
        [JsonIgnore] public int MixCycles { get => mixCount; set => mixCount = value; }
        [JsonIgnore] public float ContainerArea { get => sectionalArea; set => sectionalArea = value; }
        /// <summary>
        /// IsLiquidDetection shares isSurvey with IsPickupTip.
        /// </summary>
        [JsonIgnore] public bool IsLiquidDetection { get => isSurvey; set => isSurvey = value; }
        [JsonIgnore] public bool IsLiquidFollow { get => isMixFollowup; set => isMixFollowup = value; }
        /// <summary>
        /// SequenceId is a plain store and is written to JSON.
        /// </summary>
        public int SequenceId { get; set; }
        /// <summary>Air drawn before mixing; the channels' top (waste) height and their lowest allowed height.</summary>
        public float PreAspVol { get; set; }
        public float WasteTipPosZ { get; set; }
        public float LimitZ { get; set; }
        /// <summary>Per step: where aspirate/dispense happen (0: at the bottom, 1: from the top, 2: from the bottom) and by how much.</summary>
        public int MixStepCount { get; set; }
        /// <summary>
        /// These step arrays start as length-0 arrays, not null, so a loop over them on a new
        /// instance runs zero times. Nothing here keeps their lengths equal to MixStepCount.
        /// </summary>
        public int[] ChannelType { get; set; } = new int[0];
        public int[] SnakeOrOddNumber { get; set; } = new int[0];
        public float[] TipSpaceZ { get; set; } = new float[0];
        public float[] TipSpaceZP { get; set; } = new float[0];
        /// <summary>Per step: the X and Y shift (percent of PreConfig / 2) while aspirating and dispensing.</summary>
        public float PreConfig { get; set; }
        /// <summary>
        /// The percent arrays also start empty rather than null.
        /// </summary>
        public float[] AspXPercent { get; set; } = new float[0];
        public float[] AspYPercent { get; set; } = new float[0];
        public float[] DispXPercent { get; set; } = new float[0];
        public float[] DispYPercent { get; set; } = new float[0];
        /// <summary>Per step: aspirate and dispense speeds.</summary>
        public float[] CephalicPuncture { get; set; } = new float[0];
        /// <summary>
        /// DivertPuncture starts empty like CephalicPuncture.
        /// </summary>
        public float[] DivertPuncture { get; set; } = new float[0];
        /// <summary>Liquid detection: sensitivity, approach speed, lift of a failed channel, what failed channels do, speed down to the start.</summary>
        public float SopaCol { get; set; }
        public float SpeedOfApproach { get; set; }
        public float ErrTipMoveUp { get; set; }
        /// <summary>
        /// ErrTipStatus is an int of its own with no alias.
        /// </summary>
        public int ErrTipStatus { get; set; }
        public float TipDownloadSpeed { get; set; }
        /// <summary>Home the plungers and draw the air gap again after detection.</summary>
        public bool ResetPlunger { get; set; }
        /// <summary>Written by the job.</summary>
        public float TargetZ { get; set; }
        public float OffsetZ { get; set; }
        /// <summary>
        /// LiquidLevel has no initializer and starts null. It is separate from the LiquidLevels
        /// array further up.
        /// </summary>
        public float[] LiquidLevel { get; set; }
        public int ExecuteCount { get; set; }
        /// <summary>
        /// This makes the same SerializeObject call as ToString with default settings, so both give
        /// the same text for the same state. The JsonIgnore aliases add no entries.
        /// </summary>
        public string JsonSerializer() => JsonConvert.SerializeObject(this);
    
    }

    // Names the NucleicAcid_1 / NucleicAcid_2 / mRNA machines read. An alias reads and writes
    // the property of the first name (one store per value); the others are values only these
    // machines take.

    // Names MachineSH (Choice_SH) reads. An alias reads and writes the existing member (one store
    // per value); the others are values only this machine takes.

    // Second names that MachineX3.Mix(MixMParamSH) reads; each one reads and writes the
    // property of the first name, so there is one store per value.

    // Second names that MachineBase.Mix(MixMParamSH) reads; each one reads and writes the
    // property of the first name, so there is one store per value.

    // Names MachineElisa.Mix reads. An alias reads and writes the first-commit member (one store per
    // value); the others are values only this machine takes.
}
