// Values MachineX5.DistanceMeasure reads from this parameter.
namespace DriverLib.Engine
{
    public partial class UltrasonicMParam
    {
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
    }
}
