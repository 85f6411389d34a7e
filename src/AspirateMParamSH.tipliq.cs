using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Second names that MachineBase.Aspirate(AspirateMParamSH) reads; each one reads and writes
    // the property of the first name, so there is one store per value.
    public partial class AspirateMParamSH
    {
        [JsonIgnore] public float xPos { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float yPos { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public int[] tabIndex { get => channelId; set => channelId = value; }
        [JsonIgnore] public int tipNum { get => channelCount; set => channelCount = value; }
        [JsonIgnore] public float[] Zoffset { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float[] pipettingLength { get => pAxisVal; set => pAxisVal = value; }
        [JsonIgnore] public float AspirateZ { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float velMax { get => aspirateSpeed; set => aspirateSpeed = value; }
        [JsonIgnore] public float acc { get => aspirateAcceleration; set => aspirateAcceleration = value; }
        [JsonIgnore] public float dec { get => aspirateDeceleration; set => aspirateDeceleration = value; }
        [JsonIgnore] public float LQZSpeed { get => aspirateEnterSpeed; set => aspirateEnterSpeed = value; }
        [JsonIgnore] public float velMax1 { get => aspirateOutSpeed; set => aspirateOutSpeed = value; }
        [JsonIgnore] public bool isCircle { get => isBeforeAir; set => isBeforeAir = value; }
        [JsonIgnore] public float circleVol { get => beforeAirpAxisVal; set => beforeAirpAxisVal = value; }
        [JsonIgnore] public int circleDelay { get => beforeAirDelay; set => beforeAirDelay = value; }
        [JsonIgnore] public bool isCounting { get => isAfterAir; set => isAfterAir = value; }
        [JsonIgnore] public float countingLengthMax { get => afterAirpAxisVal; set => afterAirpAxisVal = value; }
        [JsonIgnore] public bool isCheckPreLiquid { get => isIncLiquidBefore; set => isIncLiquidBefore = value; }
        [JsonIgnore] public float preLiquidLength { get => IncLiquidBeforepAxisVal; set => IncLiquidBeforepAxisVal = value; }
        [JsonIgnore] public int preLiquidDelay { get => beforeAspirateDelay; set => beforeAspirateDelay = value; }
        [JsonIgnore] public bool isAspirationBack { get => isIncLiquidAfter; set => isIncLiquidAfter = value; }
        [JsonIgnore] public float AspirationBackMel { get => IncLiquidAfterpAxisVal; set => IncLiquidAfterpAxisVal = value; }
        [JsonIgnore] public int aspirationBackDelay { get => afterAirDelay; set => afterAirDelay = value; }
        [JsonIgnore] public bool isLiquidLoading { get => isMix; set => isMix = value; }
        [JsonIgnore] public float liquidLoading { get => mixvolume; set => mixvolume = value; }
        [JsonIgnore] public int reTry { get => mixCount; set => mixCount = value; }
        [JsonIgnore] public int liquidType { get => mixAspiratePositionValue; set => mixAspiratePositionValue = value; }
        [JsonIgnore] public float awayDistance { get => mixAspirateDistance; set => mixAspirateDistance = value; }
        [JsonIgnore] public float liquidLoadingSpeed { get => mixAspirateSpeed; set => mixAspirateSpeed = value; }
        [JsonIgnore] public int liquidLoadingMode { get => mixDispensePositionValue; set => mixDispensePositionValue = value; }
        [JsonIgnore] public float distance { get => mixDispenseDistance; set => mixDispenseDistance = value; }
        [JsonIgnore] public bool isTipCheck { get => isKnockWall; set => isKnockWall = value; }
        [JsonIgnore] public int tipCheckX { get => knockDirection; set => knockDirection = value; }
        [JsonIgnore] public int tipCheckSpeed { get => knockSpeed; set => knockSpeed = value; }
        [JsonIgnore] public int tipCheckDelay { get => knockWallDelay; set => knockWallDelay = value; }
        [JsonIgnore] public float tipY { get => knockWellxOryAxisVal; set => knockWellxOryAxisVal = value; }
        [JsonIgnore] public float tipCheckHeight { get => knockWellzAxisVal; set => knockWellzAxisVal = value; }
        [JsonIgnore] public float tipCheckZ { get => wellzAxisVal; set => wellzAxisVal = value; }
        [JsonIgnore] public float tipCheckZ2 { get => wellBottomzAxisVal; set => wellBottomzAxisVal = value; }

        // Values the SH aspirate reads or writes that have no first name.
        public float pipettingLengthMin { get; set; }
        public float countingHeight { get; set; }
        public bool isReTeach { get; set; }
        public float tipsPosZAvg { get; set; }
        public float tipsPosZFirst { get; set; }
        public float[] tipsPosZ { get; set; }
    }
}
