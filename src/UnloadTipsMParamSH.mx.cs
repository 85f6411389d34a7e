using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Second names that MachineX3.UnloadTip(UnloadTipsMParamSH) reads; each one reads and
    // writes the property of the first name, so there is one store per value.
    public partial class UnloadTipsMParamSH
    {
        [JsonIgnore] public int ArmId { get => armId; set => armId = value; }
        [JsonIgnore] public int[] TipIndex { get => channelId; set => channelId = value; }
        [JsonIgnore] public float[] TipZPos { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float InitPosX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float InitPosR { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public bool CheckTipStatus { get => isPullTip; set => isPullTip = value; }
        [JsonIgnore] public float OffsetX { get => pull_offset_x; set => pull_offset_x = value; }
        [JsonIgnore] public float OffsetR { get => pull_offset_y; set => pull_offset_y = value; }
        [JsonIgnore] public float LiftHeight { get => pull_offset_z; set => pull_offset_z = value; }

        // Values the X3 unload reads that have no first name: the safe and working heights, and
        // the computed drop point it writes back for the log.
        public float TipSafezPos { get; set; }
        public float WorkAxisZ { get; set; }
        public float TipPosX { get; set; }
        public float[] TipPosY { get; set; }
        public float TipPosZ { get; set; }
    }
}
