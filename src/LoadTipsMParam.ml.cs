using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Settings the Lite machine (MachineLite) reads from this parameter. A second name of a value
    // that already has a store reads and writes that store.
    public partial class LoadTipsMParam
    {
        [JsonIgnore] public int armID { get => armId; set => armId = value; }
        public float tipsHeighestH { get; set; }
        public float tipsMound { get; set; }
        public float tipsUnloadH { get; set; }
        public float tipsX { get; set; }
        public float tipsY { get; set; }
    }
}
