namespace DriverLib.Engine
{
    // Values MachineT200.DistanceMeasure reads: the sensor (and map key) to measure with, the
    // scope start, and either explicit Row/Column points (InspectionType 1) or the grid settings.
    public partial class UltrasonicMParam
    {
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
    }
}
