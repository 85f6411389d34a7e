using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Settings the Lite200 machine (MachineLite200) reads from this parameter. A second name of a
    // value that already has a store reads and writes that store.
    public partial class AspirateMParam
    {
        [JsonIgnore] public float AspAcc { get => aspirateAcceleration; set => aspirateAcceleration = value; }
        public int AspAirGapDelay { get; set; }
        public float AspAirGapVol { get; set; }
        public int AspAirbubbleDelay { get; set; }
        public float AspAirbubbleVol { get; set; }
        [JsonIgnore] public float AspDec { get => aspirateDeceleration; set => aspirateDeceleration = value; }
        [JsonIgnore] public float AspSpeed { get => aspirateSpeed; set => aspirateSpeed = value; }
        [JsonIgnore] public float AspirateVol { get => pAxisVal; set => pAxisVal = value; }
        public float ExcessVol { get; set; }
        public bool IsAspAirGap { get; set; }
        public bool IsAspAirbubble { get; set; }
        public bool IsAspirateAir { get; set; }
        public bool IsExcessVol { get; set; }
        [JsonIgnore] public bool IsLiqDetect { get => isSurvey; set => isSurvey = value; }
        [JsonIgnore] public bool IsMltMix { get => isMultiPointMix; set => isMultiPointMix = value; }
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
        public float[] MltMixAspDirXs { get; set; }
        public float[] MltMixAspDirYs { get; set; }
        public float[] MltMixAspOffsets { get; set; }
        public int[] MltMixAspRefTypes { get; set; }
        public float[] MltMixAspSpeeds { get; set; }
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
        public float SafeZ { get; set; }
        [JsonIgnore] public float TipMaxVol { get => tipVolume; set => tipVolume = value; }
        [JsonIgnore] public int TouchWallDir { get => knockDirection; set => knockDirection = value; }
        public float TouchWallDist { get; set; }
        public float TubeBottomZ { get; set; }
    }
}
