
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class MixMParam : MParam
    {
        [JsonIgnore] public float mixVolume { get => mixvolume; set => mixvolume = value; }
        [JsonIgnore] public int mixCircles { get => mixCount; set => mixCount = value; }
        [JsonIgnore] public float safeZ { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float mixPos { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float mixPosY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float mixPosAspLimit { get => wellzAxisVal; set => wellzAxisVal = value; }
        [JsonIgnore] public float mixPosDisLimit { get => wellBottomzAxisVal; set => wellBottomzAxisVal = value; }
        [JsonIgnore] public int mixLayer { get => mixAspiratePositionValue; set => mixAspiratePositionValue = value; }
        [JsonIgnore] public int blowLayer { get => mixDispensePositionValue; set => mixDispensePositionValue = value; }
        [JsonIgnore] public float mixPosInterval { get => mixAspirateDistance; set => mixAspirateDistance = value; }
        [JsonIgnore] public float blowPosInterval { get => mixDispenseDistance; set => mixDispenseDistance = value; }
        [JsonIgnore] public float airVolume { get => beforeAirpAxisVal; set => beforeAirpAxisVal = value; }
        /// <summary>Liquid level (volume) in the tip set before the aspirate and before the dispense strokes.</summary>
        public float mixHeight { get; set; }
        public float blowHeight { get; set; }
        /// <summary>A layer other than 1 (top limit) or 2 (bottom limit) names no height.</summary>
        [JsonIgnore] public bool IsLayerError => (mixLayer != 1 && mixLayer != 2) || (blowLayer != 1 && blowLayer != 2);
    

        public float AppendSafePosTopZ { get; set; }
        public float AppendStartX { get; set; }
        public float AppendStartY { get; set; }
        public float AppendVol { get; set; }
        public float AspirateActual { get; set; }
        public float DispenseVol { get; set; }
        [JsonIgnore] public int ImplementID { get => armId; set => armId = value; }
        public bool IsRepeatSuction { get; set; }
        public int MixAxisType { get; set; }
        [JsonIgnore] public int MixCount { get => mixCount; set => mixCount = value; }
        public float MixEnd { get; set; }
        public int MixSepAxisType { get; set; }
        public float MixSepPosOffset { get; set; }
        public float MixStart { get; set; }
        public float MixSupPosOffset { get; set; }
        [JsonIgnore] public float MixVol { get => mixvolume; set => mixvolume = value; }
    

        [JsonIgnore] public int ArmId { get => armId; set => armId = value; }
        [JsonIgnore] public float SrcTipPos { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float SrcTipLimitPos { get => wellBottomzAxisVal; set => wellBottomzAxisVal = value; }
        [JsonIgnore] public float NormalHoleSpacing_X { get => wellDiameter; set => wellDiameter = value; }
        [JsonIgnore] public int MixTopOption { get => mixAspiratePositionValue; set => mixAspiratePositionValue = value; }
        [JsonIgnore] public int MixBottomOption { get => mixDispensePositionValue; set => mixDispensePositionValue = value; }
        [JsonIgnore] public float MixTop_topOffset { get => mixAspirateDistance; set => mixAspirateDistance = value; }
        [JsonIgnore] public float MixBottom_bottomOffset { get => mixDispenseDistance; set => mixDispenseDistance = value; }
        [JsonIgnore] public int[] MixTopOptions { get => multiPointMixAspiratePositionValue; set => multiPointMixAspiratePositionValue = value; }
        [JsonIgnore] public int[] MixBottomOptions { get => multiPointMixDispensePositionValue; set => multiPointMixDispensePositionValue = value; }
        [JsonIgnore] public float[] MixTop_topOffsets { get => multiPointMixAspirateDistance; set => multiPointMixAspirateDistance = value; }
        [JsonIgnore] public float[] MixBottom_bottomOffsets { get => multiPointMixDispenseDistance; set => multiPointMixDispenseDistance = value; }
        [JsonIgnore] public float[] ManualXPosOffset_X { get => multiPointMixAspirateXAxisOffsetVal; set => multiPointMixAspirateXAxisOffsetVal = value; }
        [JsonIgnore] public float[] ManualYPosOffset_Y { get => multiPointMixAspirateYAxisOffsetVal; set => multiPointMixAspirateYAxisOffsetVal = value; }
        [JsonIgnore] public float[] PerOpenYPosOffset_X { get => multiPointMixDispenseXAxisOffsetVal; set => multiPointMixDispenseXAxisOffsetVal = value; }
        [JsonIgnore] public float[] DisYPosOffset_Y { get => multiPointMixDispenseYAxisOffsetVal; set => multiPointMixDispenseYAxisOffsetVal = value; }
        [JsonIgnore] public float PreSuckVolume { get => beforeAirpAxisVal; set => beforeAirpAxisVal = value; }
        [JsonIgnore] public bool isEnbaleWIP { get => isMultiPointMix; set => isMultiPointMix = value; }
        [JsonIgnore] public int wipTimes { get => multiPointMixCount; set => multiPointMixCount = value; }
        public float TransSpeed { get; set; }
        public bool NoMotionParamSet { get; set; }
        public float SelectedTipInx { get; set; }
        public float SelectedDispenseTipInx { get; set; }
        public float[] PerOpenNoMixVolume { get; set; }
        public float[] PerClosedNoMixVolume { get; set; }
    

        [JsonIgnore] public int ArmID { get => armId; set => armId = value; }
        [JsonIgnore] public float X { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float Y { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float Z { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float VialTopOffset { get => wellzAxisVal; set => wellzAxisVal = value; }
        [JsonIgnore] public float VialBottomOffset { get => wellBottomzAxisVal; set => wellBottomzAxisVal = value; }
        [JsonIgnore] public int MixCycles { get => mixCount; set => mixCount = value; }
        [JsonIgnore] public float MixVolume { get => mixvolume; set => mixvolume = value; }
        [JsonIgnore] public float MixDepthOffset { get => beforeAirpAxisVal; set => beforeAirpAxisVal = value; }
        [JsonIgnore] public int VialTopMixDepthOffsetMark { get => mixAspiratePositionValue; set => mixAspiratePositionValue = value; }
        [JsonIgnore] public float VialTopMixDepthOffsetDuration { get => mixAspirateDistance; set => mixAspirateDistance = value; }
        [JsonIgnore] public int CurveMixStartDepthOffsetMark { get => mixDispensePositionValue; set => mixDispensePositionValue = value; }
        [JsonIgnore] public float CurveMixStartDepthOffsetDuration { get => mixDispenseDistance; set => mixDispenseDistance = value; }
        [JsonIgnore] public float TipSpace { get => mixAspirateSpeed; set => mixAspirateSpeed = value; }
        [JsonIgnore] public float BlowoutAspiratePositionZ { get => mixDispenseSpeed; set => mixDispenseSpeed = value; }

        // Stops the mix after the move over the well; it has no first name.
        public bool IsCzero { get; set; }
    
    

        public float DspLiquidTH { get; set; }
        public bool IsOuterWall { get; set; }
        public float MixEndDspHeight { get; set; }
        public int MixEndDspPosFlag { get; set; }
        public bool MixIsWash { get; set; }
        public int MixLiquidInterval { get; set; }
        public float MixLiquidTH { get; set; }
        public float MixLiquidVolume { get; set; }
        public float MixLiquidZPos { get; set; }
        public Lite200MixPosition MixPos { get; set; } = new Lite200MixPosition();
        public float MixStartAspHeight { get; set; }
        public int MixStartAspPosFlag { get; set; }
        public float MixTime { get; set; }
        public float TipDeadVolume { get; set; }
        public float WashTipZPos { get; set; }
    

    
    

        [JsonIgnore] public float CheckingPositonX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float CheckingPositonY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float MoveZZeroToManualTip { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float MoveZZeroToMixTip { get => wellBottomzAxisVal; set => wellBottomzAxisVal = value; }
        [JsonIgnore] public float MoveZTipDistanceMixAxix { get => wellzAxisVal; set => wellzAxisVal = value; }
        [JsonIgnore] public int MixCircleNumber { get => mixCount; set => mixCount = value; }
        [JsonIgnore] public float MixViodCubageForVolume { get => mixvolume; set => mixvolume = value; }
        [JsonIgnore] public float EmptyViodCubage { get => beforeAirpAxisVal; set => beforeAirpAxisVal = value; }
        [JsonIgnore] public int OpenTip { get => mixAspiratePositionValue; set => mixAspiratePositionValue = value; }
        [JsonIgnore] public int CloseTip { get => mixDispensePositionValue; set => mixDispensePositionValue = value; }
        [JsonIgnore] public float MixCircles { get => mixAspirateDistance; set => mixAspirateDistance = value; }
        [JsonIgnore] public float TireCircles { get => mixDispenseDistance; set => mixDispenseDistance = value; }
        public float Volume { get; set; }
        public float Volume2 { get; set; }
        /// <summary>The liquid (mound/volume) check is on.</summary>
        public bool IsOpenCheckMound() => isSurvey;

        // What MixTip (MachineT200.11) reads: the nozzle points (x, y), the number of mix steps and the
        // wait after each slot (ms), the speed, and the grab press position with its limit.
        public System.Collections.Generic.List<System.Tuple<float, float>> nozzleInterval { get; set; } = new System.Collections.Generic.List<System.Tuple<float, float>>();
        public int mixTimes { get; set; }
        public int mixTime { get; set; }
        public int speed { get; set; }
        public float[] grabSinglePosition { get; set; } = new float[2];
    
    }

    /// <summary>
    /// Second names the MITAFEN Mix reads: volume and count, the well point (x/y), the safe height (base z),
    /// the aspirate/dispense limits (well top z / well bottom z), the layer each side works from
    /// (1 = from the top limit, 2 = from the bottom limit) with its distance, and the air gap.
    /// </summary>

    // Settings the Lite machine (MachineLite) reads from this parameter. A second name of a value
    // that already has a store reads and writes that store.

    // Names the NucleicAcid_1 / NucleicAcid_2 / mRNA machines read. An alias reads and writes
    // the property of the first name (one store per value); the others are values only these
    // machines take.

    // Second names that MachineBase.Mix(MixMParam) reads; each one reads and writes the property
    // of the first name, so there is one store per value.

    // Settings the Lite200 machine (MachineLite200) reads from this parameter. A second name of a
    // value that already has a store reads and writes that store.

    // MixTip (MachineT200.11) takes a MixMParam as its MParam.

    // Names the T200 machine's Mix reads. Heights: the safe (manual-tip) height is base z, the
    // mix-tip height the well bottom, the tip-distance height the well top; OpenTip/CloseTip say
    // which one the aspirate/dispense offset is taken from (1 top, 2 bottom). Volume/Volume2 are the
    // plunger settings before the aspirate and dispense strokes.
}
