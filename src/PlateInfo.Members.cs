
using System.Collections.Generic;

namespace DriverLib.Engine
{
    public partial class PlateInfo
    {
        public int Id { get; set; }
        public float[] Heights { get; set; }
        public Point[] Pos { get; set; }
        public int[] IsUse { get; set; }
        public int IsEnable { get; set; }
        public string[] HolderNames { get; set; }
        public string[] SlotIds { get; set; }
        /// <summary>The presence sensors of the plate's holders are read by the holder names.</summary>
        public string[] AxisNames { get => HolderNames; set => HolderNames = value; }
        public Dictionary<string, Point> TeachPointCoordinate { get; set; }
        public float[] TeachPointValues { get; set; }

        /// <summary>Every array starts empty, so a plate with no calibration has no entries rather than null.</summary>
        private void InitArray()
        {
            Height = new float[0];
            Margin = new Point[0];
            MapID = new int[0];
            TeachPointNames = new string[0];
            IsExistSignNames = new string[0];
            Heights = new float[0];
            Pos = new Point[0];
            IsUse = new int[0];
            HolderNames = new string[0];
            SlotIds = new string[0];
            TeachPointValues = new float[0];
            TeachPointCoordinate = new Dictionary<string, Point>();
        }

        /// <summary>A plate with no id (0), used until a real plate is known.</summary>
        public static PlateInfo DefaultInstance() => new PlateInfo();
    

        /// <summary>The calibrated plate's name and its Z offset (OpenTubeCap takes the offset of the plate of that name).</summary>
        public string PlateName { get; set; }
        public float OffsetZ { get; set; }
        [Newtonsoft.Json.JsonIgnore] public string Name { get => PlateName; set => PlateName = value; }
    

        /// <summary>The plate's calibration sensors: the presence sensors of its holders.</summary>
        public string[] CorrectDO { get => HolderNames; set => HolderNames = value; }
        public string[] DIAllCalibration { get => HolderNames; set => HolderNames = value; }
    
    }

    /// <summary>
    /// The rest of PlateInfo, as its callers use it: the plate calibration read from Config.xml
    /// (heights, hole positions, holders) and the teach points.
    /// </summary>
}
