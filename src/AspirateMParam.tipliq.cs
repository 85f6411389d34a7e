using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Second names that MachineBase.Aspirate(AspirateMParam) reads; each one reads and writes
    // the property of the first name, so there is one store per value.
    public partial class AspirateMParam
    {
        [JsonIgnore] public int ArmId { get => armId; set => armId = value; }
        [JsonIgnore] public float ContainerX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float ContainerY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float EmptyLiquidHeigth { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float LiquidHeigth { get => wellzAxisVal; set => wellzAxisVal = value; }
        [JsonIgnore] public float AspirateVolume { get => pAxisVal; set => pAxisVal = value; }
        [JsonIgnore] public float TransportSpeed { get => aspirateSpeed; set => aspirateSpeed = value; }
        [JsonIgnore] public float ZMoveSpeed { get => aspirateAcceleration; set => aspirateAcceleration = value; }
        [JsonIgnore] public float EndSpeed { get => aspirateDeceleration; set => aspirateDeceleration = value; }
        [JsonIgnore] public float AspirateSpeed { get => aspirateEnterSpeed; set => aspirateEnterSpeed = value; }
        [JsonIgnore] public float ZMoveSpeedAfterPumpingLiquid { get => aspirateOutSpeed; set => aspirateOutSpeed = value; }
        [JsonIgnore] public int AspirateDelay { get => aspirateDelay; set => aspirateDelay = value; }
        [JsonIgnore] public bool IsAspirateBeforeAir { get => isBeforeAir; set => isBeforeAir = value; }
        [JsonIgnore] public float AspirateBeforeAirHeigth { get => beforeAirpAxisVal; set => beforeAirpAxisVal = value; }
        [JsonIgnore] public int AspirateBeforeAirDelay { get => beforeAirDelay; set => beforeAirDelay = value; }
        [JsonIgnore] public bool IsAspirateAfterAir { get => isAfterAir; set => isAfterAir = value; }
        [JsonIgnore] public float AspirateAfterAirHeigth { get => afterAirpAxisVal; set => afterAirpAxisVal = value; }
        [JsonIgnore] public bool IsAspirateBeforeLiquid { get => isIncLiquidBefore; set => isIncLiquidBefore = value; }
        [JsonIgnore] public float AspirateBeforeLiquidHeigth { get => IncLiquidBeforepAxisVal; set => IncLiquidBeforepAxisVal = value; }
        [JsonIgnore] public bool IsAspirateAfterLiquid { get => isIncLiquidAfter; set => isIncLiquidAfter = value; }
        [JsonIgnore] public float AspirateAfterLiquidHeigth { get => IncLiquidAfterpAxisVal; set => IncLiquidAfterpAxisVal = value; }
        [JsonIgnore] public bool IsHorizontal { get => isKnockWall; set => isKnockWall = value; }
        [JsonIgnore] public int HorizontalDirection { get => knockDirection; set => knockDirection = value; }
        [JsonIgnore] public float HorizontalDistance { get => knockWellxOryAxisVal; set => knockWellxOryAxisVal = value; }
        [JsonIgnore] public float HorizontalSpeed { get => knockSpeed; set => knockSpeed = value; }
        [JsonIgnore] public int HorizontalDelay { get => knockWallDelay; set => knockWallDelay = value; }
        [JsonIgnore] public bool JiuGujia { get => isMix; set => isMix = value; }
        [JsonIgnore] public int JiuGujiaNum { get => mixCount; set => mixCount = value; }
        [JsonIgnore] public float JiuGujiaVolume { get => mixvolume; set => mixvolume = value; }
        [JsonIgnore] public float JiuGujiaAspirateSpeed { get => mixAspirateSpeed; set => mixAspirateSpeed = value; }
        [JsonIgnore] public float JiuGujiaDispenseSpeed { get => mixDispenseSpeed; set => mixDispenseSpeed = value; }
        [JsonIgnore] public float JiuGujiaUpHeigth { get => mixzAxisVal; set => mixzAxisVal = value; }
        [JsonIgnore] public float JiuGujiaDownHeigth { get => wellBottomzAxisVal; set => wellBottomzAxisVal = value; }
        [JsonIgnore] public int Direction { get => mixAspiratePositionValue; set => mixAspiratePositionValue = value; }
        [JsonIgnore] public int Direction2 { get => mixDispensePositionValue; set => mixDispensePositionValue = value; }
        [JsonIgnore] public float EveryMove { get => mixAspirateDistance; set => mixAspirateDistance = value; }
        [JsonIgnore] public float EveryMove2 { get => mixDispenseDistance; set => mixDispenseDistance = value; }

        // Values the aspirate sequence reads that have no first name.
        public int AspirateBeforeLiquidDelay { get; set; }
        public float TipUpDistanceAfterSuck { get; set; }
        public bool IsStop { get; set; }
        public int IOJugState { get; set; }
    }
}
