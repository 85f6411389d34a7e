namespace DriverLib.Engine
{
    // Settings the Lite200 machine (MachineLite200) reads from this parameter. A second name of a
    // value that already has a store reads and writes that store.
    public partial class UltrasonicMParam
    {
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
    }
}
