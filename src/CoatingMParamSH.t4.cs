// Values the T400 machine (MachineT400) reads from this parameter.
namespace DriverLib.Engine
{
    public partial class CoatingMParamSH
    {
        public int ChongxiCounter { get; set; }
        public float[] DilutionThresholdList { get; set; }
        public int DilutionType { get; set; }
        public float LiquidDistributionDelayTime { get; set; }
        public string MeasureDistinctKey { get; set; }
        public int[] OuterArmIndexList { get; set; }
        public int RobotID { get; set; }
        public float RowDistance { get; set; }
        public bool SiteType { get; set; }
        public float Speed { get; set; }
        public float[] SpeedList { get; set; }
        public string StrMeasureCultureKey { get; set; }
        public float T1 { get; set; }
        public float V1 { get; set; }
        public float V2 { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        // The deepest planned Z: SpeedList holds the Z of each bounding-box point.
        public float GetBoundingBoxZ() => SpeedList == null || SpeedList.Length == 0 ? 0f : System.Linq.Enumerable.Max(SpeedList);
    }
}
