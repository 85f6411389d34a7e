using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Names MachineSH (Choice_SH) reads. An alias reads and writes the existing member (one store
    // per value); the others are values only this machine takes.
    public partial class MixMParamSH
    {
        [JsonIgnore] public int curArmId { get => armId; set => armId = value; }
        [JsonIgnore] public int[] fvMixTipIndexList { get => channelId; set => channelId = value; }
        [JsonIgnore] public float xPosFv { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float yPosFv { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float[] endZs { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float fvStartZ { get => wellzAxisVal; set => wellzAxisVal = value; }
        [JsonIgnore] public float airGap { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float Aspirating { get => mixvolume; set => mixvolume = value; }
        [JsonIgnore] public int mixTimes { get => mixCount; set => mixCount = value; }
        [JsonIgnore] public float tipSpacing { get => yChannelGapVal; set => yChannelGapVal = value; }
        [JsonIgnore] public float tipVol { get => tipVolume; set => tipVolume = value; }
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
    }
}
