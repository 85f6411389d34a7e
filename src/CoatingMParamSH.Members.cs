// Values the T400 machine (MachineT400) reads from this parameter.
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class CoatingMParamSH
    {
        public int[] tipIds { get; set; }
        public float tipStartX { get; set; }
        public float tipStopX { get; set; }
        public float tipStartStopX { get; set; }
        public float wipeTime { get; set; }
        public float tipDistance { get; set; }
        public float wipePosX { get; set; }
        public float wipePosY { get; set; }
        public float[] speedPosZ { get; set; }
        public float safePosZ { get; set; }
        public bool IsCoatingPr600 { get; set; }
        public string WasterbasketType { get; set; }
        public string BasketPosition { get; set; }
        public int wipeNum { get; set; }
        public float wipeVelocity { get; set; }
    

        public float[] AbsAxisZ { get; set; }
        public int ArmIndex { get; set; }
        public int[] ClampCommandInit { get; set; }
        public string CultureName { get; set; }
        public string CulturePosition { get; set; }
        public int INumber { get; set; }
        public float InitX { get; set; }
        public float InitY { get; set; }
        public float InitYDistance { get; set; }
        public float InitZ { get; set; }
        public float InsertZSpeed { get; set; }
        public bool IsAutoHeight { get; set; }
        public float MaxYDistance { get; set; }
        public float MixHeight { get; set; }
        public float SepSepDistance { get; set; }
        public float[] SeparationDistance { get; set; }
        public float TipSpacing { get; set; }
        public int TriggerModeWord { get; set; }
        public float ZHeight { get; set; }
    
    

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

    // Members the base Coating(CoatingMParamSH) (MachineBase.14.cs) reads.

    // Names the NucleicAcid_1 / NucleicAcid_2 / mRNA machines read. An alias reads and writes
    // the property of the first name (one store per value); the others are values only these
    // machines take.
}
