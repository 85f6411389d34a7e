// Stand-in piece for DriverLibrary.HXGripper (Elisa LoadTip): the tip hand's positions and limits from Components.json.
namespace DriverLibrary
{
    public partial class HXGripper
    {
        public int ClampStatus { get; set; }
        public float DefaultPos { get; set; }
        public float PosX { get; set; }
        public float PosY { get; set; }
        public float PosZ { get; set; }
        public float Min { get; set; }
        public float MinZ { get; set; }
    }
}
