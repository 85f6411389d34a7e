using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Names MachineSH (Choice_SH) reads. An alias reads and writes the existing member (one store
    // per value); the others are values only this machine takes.
    public partial class DispenseMParamSH
    {
        [JsonIgnore] public int[] TipIds { get => channelId; set => channelId = value; }
        [JsonIgnore] public float PosX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float PosY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float[] DispenseZs { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float BottomZ { get => wellBottomzAxisVal; set => wellBottomzAxisVal = value; }
        [JsonIgnore] public float LiquidZ { get => mixzAxisVal; set => mixzAxisVal = value; }
        [JsonIgnore] public int MixCount { get => mixCount; set => mixCount = value; }
        [JsonIgnore] public float MixAspirateOffset { get => mixAspirateDistance; set => mixAspirateDistance = value; }
        [JsonIgnore] public float MixDispenseOffset { get => mixDispenseDistance; set => mixDispenseDistance = value; }
        [JsonIgnore] public int MixAspirateMode { get => mixAspiratePositionValue; set => mixAspiratePositionValue = value; }
        [JsonIgnore] public int MixDispenseMode { get => mixDispensePositionValue; set => mixDispensePositionValue = value; }
        [JsonIgnore] public float MixAspirateSpeed { get => mixAspirateSpeed; set => mixAspirateSpeed = value; }
        [JsonIgnore] public float MixDispenseSpeed { get => mixDispenseSpeed; set => mixDispenseSpeed = value; }
        [JsonIgnore] public float DispenseSpeed { get => dispenseSpeed; set => dispenseSpeed = value; }
        [JsonIgnore] public int DispenseDelay { get => dispenseDelay; set => dispenseDelay = value; }
        [JsonIgnore] public bool IsPreAir { get => isBeforeAir; set => isBeforeAir = value; }
        [JsonIgnore] public float PreAirVolume { get => beforeAirpAxisVal; set => beforeAirpAxisVal = value; }
        [JsonIgnore] public bool IsPostAir { get => isAfterAir; set => isAfterAir = value; }
        [JsonIgnore] public float PostAirVolume { get => afterAirpAxisVal; set => afterAirpAxisVal = value; }
        [JsonIgnore] public float TipSpan { get => yChannelGapVal; set => yChannelGapVal = value; }
        public bool IsSyncMode { get; set; }
        public float StartSpeed { get; set; }
        public float StopSpeed { get; set; }
        public float ZSpeed { get; set; }
        public bool IsCheck { get; set; }
        public int CheckDirection { get; set; }
        public float CheckDistance { get; set; }
        public float CheckOffset { get; set; }
        public float CheckSpeed { get; set; }
        public int CheckDelay { get; set; }
        public float containerWellsHeight { get; set; }
        public float[] wellPositionZs { get; set; }
        public float wellz0 { get; set; }
    }
}
