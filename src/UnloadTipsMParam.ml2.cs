using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Settings the Lite200 machine (MachineLite200) reads from this parameter. A second name of a
    // value that already has a store reads and writes that store.
    public partial class UnloadTipsMParam
    {
        [JsonIgnore] public int Arm { get => armId; set => armId = value; }
        public float JzzDelt_y { get; set; }
        public float JzzDelt_z { get; set; }
        public bool sameJzzpos { get; set; }
    }
}
