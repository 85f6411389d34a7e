using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Settings the Lite machine (MachineLite) reads from this parameter. A second name of a value
    // that already has a store reads and writes that store.
    public partial class MixMParam
    {
        public float AppendSafePosTopZ { get; set; }
        public float AppendStartX { get; set; }
        public float AppendStartY { get; set; }
        public float AppendVol { get; set; }
        public float AspirateActual { get; set; }
        public float DispenseVol { get; set; }
        [JsonIgnore] public int ImplementID { get => armId; set => armId = value; }
        public bool IsRepeatSuction { get; set; }
        public int MixAxisType { get; set; }
        [JsonIgnore] public int MixCount { get => mixCount; set => mixCount = value; }
        public float MixEnd { get; set; }
        public int MixSepAxisType { get; set; }
        public float MixSepPosOffset { get; set; }
        public float MixStart { get; set; }
        public float MixSupPosOffset { get; set; }
        [JsonIgnore] public float MixVol { get => mixvolume; set => mixvolume = value; }
    }
}
