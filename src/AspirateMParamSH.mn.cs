// Not in the build yet: the NucleicAcid_2 model (issue 20) that reads these names does not compile so far.
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Names the NucleicAcid_1 / NucleicAcid_2 / mRNA machines read. An alias reads and writes
    // the property of the first name (one store per value); the others are values only these
    // machines take.
    public partial class AspirateMParamSH
    {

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
        public float[] Volume { get; set; }
        public float XPosition { get; set; }
        public float YPosition { get; set; }
        public float ZInSpeed { get; set; }
        public float ZOutSpeed { get; set; }
        public float ZPosition { get; set; }
    }
}
