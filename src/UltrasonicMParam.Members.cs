// Values the T400 machine (MachineT400) reads from this parameter.
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class UltrasonicMParam
    {
        public float X { get; set; }
        public float Y { get; set; }
        public int MoveType { get; set; }
        public float BL { get; set; }
        public float BW { get; set; }
        public float EL { get; set; }
        public float EW { get; set; }
        public float WL { get; set; }
        public float WW { get; set; }
        public string CultureName { get; set; }
        public float[] SceneNames { get; set; }
        public float[] CusordPositions { get; set; }
    

        [JsonIgnore] public string RackType { get => latticeName; set => latticeName = value; }
        public int BoardType { get; set; }
        public float Length { get; set; }
        public float[] MeasuringGroups { get; set; }
        public float[] MeasuringYs { get; set; }
        public string Name { get; set; }
        public float StartX { get; set; }
        public float StartY { get; set; }
        public float Width { get; set; }
    
    

        public float EndYposition { get; set; }
        public int GraduationQuantityXdirection { get; set; }
        public int GraduationQuantityYdirection { get; set; }
        public float GraduationSpacingXdirection { get; set; }
        public float GraduationSpacingYdirection { get; set; }
        public float MeasureMoveSpeed { get; set; }
        public int MeasurementMode { get; set; }
        public float StartXposition { get; set; }
        public float StartYposition { get; set; }
        public float[] XCoordinateArray { get; set; } = new float[0];
        public float[] YCoordinateArray { get; set; } = new float[0];
    

        public string PositionName { get; set; }
        public int InspectionType { get; set; }
        public float[] InspectionRangeScope { get; set; } = new float[2];
        public float[] Row { get; set; } = new float[0];
        public float[] Column { get; set; } = new float[0];
        public float AngleRange { get; set; }
        public float FixedAngle { get; set; }
        public float AngleInterval { get; set; }
        public float AngleDeviation { get; set; }
        public float DeviationDirection { get; set; }
        public float RulerDirection { get; set; }
    

        public int ColumnEnd { get; set; }
        public float ColumnSettingSpacing { get; set; }
        public float ColumnSpacing { get; set; }
        public float ColumnStart { get; set; }
        public float[] ConeOffsetX { get; set; }
        public float[] ConeOffsetY { get; set; }
        public int MeasureType { get; set; }
        public int PipetMounted { get; set; }
        public float PointX { get; set; }
        public float PointY { get; set; }
        public int RowEnd { get; set; }
        public float RowStart { get; set; }
    
    

        /// <summary>Key under which the readings are kept (globalCultureDistanceMap).</summary>
        public string ClassCode { get; set; }
        /// <summary>1: a rack is on the deck and the points are given; otherwise a grid is scanned.</summary>
        public int UltrasonicMeasureMode { get; set; }
        public float ScanPointXStart { get; set; }
        public float ScanPointYStart { get; set; }
        /// <summary>Rack mode: the points' X and Y offsets from the start, paired by index.</summary>
        public float[] RackChangeScanPoint { get; set; } = new float[0];
        public float[] ScanPointHeight { get; set; } = new float[0];
        /// <summary>1: pictures are taken while the rack is measured.</summary>
        public int IsAchieveAllPic { get; set; }
        /// <summary>Grid mode: rows, columns, left/top margins and X/Y spacing (GetMeasurePoint's order).</summary>
        public float MeasurementPointNum { get; set; }
        public float MeasurementRowNum { get; set; }
        public float MeasureRowDis { get; set; }
        public float MeasureMentColNum { get; set; }
        public float MeasureColDis { get; set; }
        public float MeasurementPointDistance { get; set; }
    

        /// <summary>Plate (tray) type: the key the readings are stored under.</summary>
        [JsonIgnore] public string TrayType { get => latticeName; set => latticeName = value; }
        /// <summary>1: measure the listed points; otherwise a grid over the plate.</summary>
        [JsonIgnore] public int culture { get => ultrasonicObjectType; set => ultrasonicObjectType = value; }
        [JsonIgnore] public float PosX { get => objectCenterXVal; set => objectCenterXVal = value; }
        [JsonIgnore] public float PosY { get => objectCenterYVal; set => objectCenterYVal = value; }
        [JsonIgnore] public float[] WidthRows { get => objectDividePointXVal; set => objectDividePointXVal = value; }
        [JsonIgnore] public float[] LengthCouloms { get => objectDividePointYVal; set => objectDividePointYVal = value; }
        [JsonIgnore] public float Rows { get => BL; set => BL = value; }
        [JsonIgnore] public float Columns { get => BW; set => BW = value; }
        [JsonIgnore] public float RowSpace { get => EL; set => EL = value; }
        [JsonIgnore] public float ColumnSpace { get => EW; set => EW = value; }
        [JsonIgnore] public float RowMargin { get => WL; set => WL = value; }
        [JsonIgnore] public float ColumnMargin { get => WW; set => WW = value; }
    
    }

    // Members the base DistanceMeasure(UltrasonicMParam) (MachineBase.DistanceMeasureUltrasonic.cs) reads.

    // Names the NucleicAcid_1 / NucleicAcid_2 / mRNA machines read. An alias reads and writes
    // the property of the first name (one store per value); the others are values only these
    // machines take.

    // Settings the Lite200 machine (MachineLite200) reads from this parameter. A second name of a
    // value that already has a store reads and writes that store.

    // Values MachineT200.DistanceMeasure reads: the sensor (and map key) to measure with, the
    // scope start, and either explicit Row/Column points (InspectionType 1) or the grid settings.
}
