using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Settings the Lite machine (MachineLite) reads from this parameter. A second name of a value
    // that already has a store reads and writes that store.
    public partial class AspirateMParam
    {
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
        [JsonIgnore] public float XAxis { get => xAxisVal; set => xAxisVal = value; }
        public float XBefSuckWaste { get; set; }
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
        [JsonIgnore] public float distance { get => pAxisVal; set => pAxisVal = value; }
        public bool firstBubbleDetection { get; set; }
        public string firstDetectionFileName { get; set; }
        public float firstLevelDistance { get; set; }
        [JsonIgnore] public float speed { get => aspirateSpeed; set => aspirateSpeed = value; }
        public string trackFileName { get; set; }
        public float wellBottomSafeDistance { get; set; }
    }
}
