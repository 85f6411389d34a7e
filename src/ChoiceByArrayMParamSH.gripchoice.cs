using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Members the base MultiChoice (MachineBase.2.cs) reads.
    public partial class ChoiceByArrayMParamSH
    {
        public int Id { get; set; }
        public int[] ArmIds { get; set; }
        [JsonIgnore] public int ChannelCount { get => channelCount; set => channelCount = value; }
        public int[] TipPoses { get; set; }
        public float[] YPoses { get; set; }
        public float[] ZPoses { get; set; }
        public float[] ZSafeHeights { get; set; }
        public float ZOffsetBeforeMill { get; set; }
        public float MoveSafeZPos { get; set; }
        public bool DropTips { get; set; }
        public string TopTipsXMemRangex { get; set; }
        public float AddZSafeOffset { get; set; }
        public float MillXYDealy { get; set; }
        public float CilXYDelay { get; set; }
        public int MillDelayTime { get; set; }
    }
}
