// Values the T400 machine (MachineT400) reads from this parameter.
namespace DriverLib.Engine
{
    public partial class UltrasonicMParam
    {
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
    }
}
