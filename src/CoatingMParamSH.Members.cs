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
    
    

        /// <summary>Channels (1-based) that coat.</summary>
        [JsonIgnore] public int[] TipsLocation { get => channelId; set => channelId = value; }
        [JsonIgnore] public float X0 { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float Y0 { get => yAxisVal; set => yAxisVal = value; }
        /// <summary>Coating height of each channel.</summary>
        [JsonIgnore] public float[] Z0 { get => zAxisVal; set => zAxisVal = value; }
        /// <summary>Spacings between the channels (none above 200).</summary>
        [JsonIgnore] public float[] HandingSpeed { get => yChannelUnequalGapVal; set => yChannelUnequalGapVal = value; }
        /// <summary>The height the channels travel at (written by the job as the channels' mean).</summary>
        [JsonIgnore] public float HandingZ { get => basezAxisVal; set => basezAxisVal = value; }
        /// <summary>Row and column code: its last digit is the coating shape (GetMovePoint).</summary>
        [JsonIgnore] public int rowAndColumn { get => coatingShape; set => coatingShape = value; }
        /// <summary>Shield strokes after lowering (shape 3).</summary>
        [JsonIgnore] public int F { get => zAxisOffsetCount; set => zAxisOffsetCount = value; }
        /// <summary>Y distance between neighbouring channels over the plate.</summary>
        [JsonIgnore] public float Distance { get => yChannelGapVal; set => yChannelGapVal = value; }
        /// <summary>Plate corner "x,y[,z]".</summary>
        [JsonIgnore] public string plateLocations { get => centerPointVal; set => centerPointVal = value; }
        /// <summary>GetMovePoint's outer and inner diameters and width/height (Accmut).</summary>
        public float F_Area { get; set; }
        public float F_Speed { get; set; }
        public float Accmut { get; set; }
        /// <summary>Object diameter subtracted from the measured heights; 0 is refused.</summary>
        public float Diameters { get; set; }
        /// <summary>True: the heights come from the measurement kept under FileName.</summary>
        public bool MXJC { get; set; }
        public string FileName { get; set; }
        /// <summary>Speed of the X moves between coating points (0: 30).</summary>
        public float Ccgz { get; set; }
        /// <summary>Written by the job: the first channel's Y.</summary>
        public float HandingY { get; set; }
    

        [JsonIgnore] public int ArmId { get => armId; set => armId = value; }
        /// <summary>Channels (1-based) that coat, one plate each.</summary>
        [JsonIgnore] public int[] Plates { get => channelId; set => channelId = value; }
        /// <summary>X and Y of the first channel's plate (mound).</summary>
        [JsonIgnore] public float MoundXFirstX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float MoundXFirstY { get => yAxisVal; set => yAxisVal = value; }
        /// <summary>Pipetting height per plate.</summary>
        [JsonIgnore] public float[] PipettingZs { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float[] MoundSpreadDistance { get => yChannelUnequalGapVal; set => yChannelUnequalGapVal = value; }
        /// <summary>Plate top height; 0 is refused. Written by the job: the mean of the plate heights.</summary>
        [JsonIgnore] public float PlateTopZ { get => basezAxisVal; set => basezAxisVal = value; }
        /// <summary>The last digit is the move shape (0: one point; 3: press in place).</summary>
        [JsonIgnore] public int Mode { get => coatingShape; set => coatingShape = value; }
        [JsonIgnore] public string BaseDeviceID { get => latticeName; set => latticeName = value; }
        /// <summary>"x,y" of the measured base device (scan mode).</summary>
        [JsonIgnore] public string BaseDevicePos { get => centerPointVal; set => centerPointVal = value; }
        /// <summary>Coating area: outer and inner size and width (GetMovePoint).</summary>
        public float CoatingAreaXIn { get; set; }
        public float CoatingAreaYIn { get; set; }
        public float CoatingAreaXOut { get; set; }
        public bool ScanMode { get; set; }
        public float PlateLength { get; set; }
        /// <summary>Extra up/down presses at the pipetting height.</summary>
        public int AtlasTwoTimes { get; set; }
        public int SlowSpeedOfZ { get; set; }
        /// <summary>Written by the job: the first plate's head position.</summary>
        public float PipettingZ { get; set; }
    
    }

    // Members the base Coating(CoatingMParamSH) (MachineBase.CoatingSH.cs) reads.

    // Names the NucleicAcid_1 / NucleicAcid_2 / mRNA machines read. An alias reads and writes
    // the property of the first name (one store per value); the others are values only these
    // machines take.
}
