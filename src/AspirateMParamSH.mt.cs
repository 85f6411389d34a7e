using System.Linq;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Names MachineSH (Choice_SH) reads. An alias reads and writes the existing member (one store
    // per value); the others are values only this machine takes.
    public partial class AspirateMParamSH
    {
        [JsonIgnore] public int ArmId { get => armId; set => armId = value; }
        [JsonIgnore] public int[] TipIds { get => channelId; set => channelId = value; }
        [JsonIgnore] public int TipCount { get => channelCount; set => channelCount = value; }
        [JsonIgnore] public float[] AspirateZList { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float SafeZ { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public int MixCount { get => mixCount; set => mixCount = value; }
        [JsonIgnore] public float MixAspirateOffset { get => mixAspirateDistance; set => mixAspirateDistance = value; }
        [JsonIgnore] public float MixDispenseOffset { get => mixDispenseDistance; set => mixDispenseDistance = value; }
        [JsonIgnore] public int MixAspiratePosMode { get => mixAspiratePositionValue; set => mixAspiratePositionValue = value; }
        [JsonIgnore] public int MixDispensePosMode { get => mixDispensePositionValue; set => mixDispensePositionValue = value; }
        [JsonIgnore] public float WellSpacing { get => yChannelGapVal; set => yChannelGapVal = value; }
        public bool StartAspirateLiquidVolume { get; set; }
        public bool IsEnteringLiquid { get; set; }
        public float EnteringLiquidVolume { get; set; }
        public int EnteringLiquidDelay { get; set; }
        public float PremiumVolume { get; set; }
        public int PremiumDelay { get; set; }
        public bool IsExcess { get; set; }
        public float ExcessVolume { get; set; }
        public float ExcessZOffset { get; set; }
        public bool IsJet { get; set; }
        public float JetLiquidVolume { get; set; }
        public bool IsTouchOff { get; set; }
        public int TouchOffPosition { get; set; }
        public float TouchOffOffset { get; set; }
        public float TouchOffZOffset { get; set; }
        public int OffsetSpeed { get; set; }
        public float OffsetComeSpeed { get; set; }
        public float RoundSpeed { get; set; }
        public float SpeedX { get; set; }
        public float SpeedY { get; set; }
        /// <summary>True when a volume or a Z height is not a finite number.</summary>
        [JsonIgnore]
        public bool HasInvalidValue =>
            (Volumes != null && Volumes.Any(v => float.IsNaN(v) || float.IsInfinity(v)))
            || (zAxisVal != null && zAxisVal.Any(v => float.IsNaN(v) || float.IsInfinity(v)));
    }
}
