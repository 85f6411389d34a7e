using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Names the NucleicAcid_1 / NucleicAcid_2 / mRNA machines read. An alias reads and writes
    // the property of the first name (one store per value); the others are values only these
    // machines take.
    public partial class MixMParam
    {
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
    }
}
