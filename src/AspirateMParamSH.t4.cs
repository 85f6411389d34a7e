// Values the T400 machine (MachineT400) reads from this parameter.
namespace DriverLib.Engine
{
    public partial class AspirateMParamSH
    {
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
        public float MaxZ { get; set; }
        public int MixAspZMode { get; set; }
        public float MixAspZOffset { get; set; }
        public float MixBreakoffSpeed { get; set; }
        public int MixDispZMode { get; set; }
        public float MixDispZOffset { get; set; }
        public float MixSpeed { get; set; }
        public int RetryTimes { get; set; }
        public float ReturnVolume { get; set; }
        public int RunMode { get; set; }
        public float[] SeparationDistances { get; set; }
        public float StartZBeforeAspirator { get; set; }
        public float SucceedSurfaceX { get; set; }
        public float SucceedSurfaceY { get; set; }
        public float SucceedSurfaceZ { get; set; }
        public float[] SucceedSurfaceZs { get; set; }
        public float TrailingAirGap { get; set; }
        public int TrailingAirGapDelay { get; set; }
        public float[] XPercents { get; set; }
        public float[] YPercents { get; set; }
        [Newtonsoft.Json.JsonIgnore] public System.Action<float[], object> TipAxisPosChanged { get; set; }
    }
}
