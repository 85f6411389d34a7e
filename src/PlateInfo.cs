/*
 * Holds a plate's slot number plus settable arrays of heights, margin points, map IDs, teach point
 * names and existence-sign names; construction runs InitArray.
 */
using System.Runtime.CompilerServices;

namespace DriverLib.Engine
{
    public partial class PlateInfo
    {
        public float[] Height { get; set; }
        public Point[] Margin { get; set; }
        public int[] MapID { get; set; }
        public int SlotNo { get; set; }

        public string[] TeachPointNames { get; set; }
        public string[] IsExistSignNames { get; set; }

        public PlateInfo()
        {
            InitArray();
        }
    }
}
