// Values the X3 scan sequence (MachineX3.ExcuteActions) reads from this parameter.
using DriverLibrary;

namespace DriverLib.Engine
{
    public partial class DispenseMParamSH
    {
        /// <summary>Tip type (as text) whose channel Z gives the base height of the scan points.</summary>
        public string basezAxisIdx { get; set; }
        public Point3D pos200 { get; set; } = new Point3D();
        public Point3D pos1000 { get; set; } = new Point3D();
        public float zOffsetChoice200 { get; set; }
        public float zOffsetChoice1000 { get; set; }
        /// <summary>Row of the density-check table the scan fills.</summary>
        public int dataId { get; set; }
        /// <summary>Channels to scan, one bit each (bit i is channel i + 1), or XMotionConfig.HDIsTip_all.</summary>
        public int tipState { get; set; }
        /// <summary>Camera frame time in ms.</summary>
        public int detectTime { get; set; }
        public string tipType { get; set; }
        public bool doFunctionTest { get; set; }
    }
}
