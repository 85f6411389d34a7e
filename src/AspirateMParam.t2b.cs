using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Names the T200 machine's Aspirate reads: the well point, start (safe) and aspirate heights, the
    // air gaps, the extra/excess volumes, the mix strokes, the waits, and the touch-off after the
    // liquid (the knock-wall settings: on, direction 1-4 = +X/-X/+Y/-Y, distance, speed, wait, lift).
    public partial class AspirateMParam
    {
        [JsonIgnore] public float ArmX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float ArmY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float StartTipUpDownZ { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float AspirateZ { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float LiquidLevelZ { get => wellzAxisVal; set => wellzAxisVal = value; }
        [JsonIgnore] public float ZDownSpeed { get => aspirateEnterSpeed; set => aspirateEnterSpeed = value; }
        [JsonIgnore] public float AspirateAcceleration { get => aspirateAcceleration; set => aspirateAcceleration = value; }
        [JsonIgnore] public float AspirateDeceleration { get => aspirateDeceleration; set => aspirateDeceleration = value; }
        [JsonIgnore] public bool OpenLeadingAir { get => isBeforeAir; set => isBeforeAir = value; }
        [JsonIgnore] public float LeadingAirVolume { get => beforeAirpAxisVal; set => beforeAirpAxisVal = value; }
        [JsonIgnore] public int LeadingAirWaitTime { get => beforeAirDelay; set => beforeAirDelay = value; }
        [JsonIgnore] public bool OpenTrailingAir { get => isAfterAir; set => isAfterAir = value; }
        [JsonIgnore] public float TrailingAirVolume { get => afterAirpAxisVal; set => afterAirpAxisVal = value; }
        [JsonIgnore] public int TrailingAirWaitTime { get => afterAirDelay; set => afterAirDelay = value; }
        [JsonIgnore] public bool OpenExtraVolume { get => isIncLiquidAfter; set => isIncLiquidAfter = value; }
        [JsonIgnore] public float ExtraVolume { get => IncLiquidAfterpAxisVal; set => IncLiquidAfterpAxisVal = value; }
        [JsonIgnore] public bool OpenExcessVolume { get => isIncLiquidBefore; set => isIncLiquidBefore = value; }
        [JsonIgnore] public bool OpenMix { get => isMix; set => isMix = value; }
        [JsonIgnore] public int MixIndex { get => mixCount; set => mixCount = value; }
        [JsonIgnore] public float MixAspirateDistance { get => mixAspirateDistance; set => mixAspirateDistance = value; }
        [JsonIgnore] public float MixDispenseDistance { get => mixDispenseDistance; set => mixDispenseDistance = value; }
        [JsonIgnore] public int AspirateWaitTime { get => aspirateDelay; set => aspirateDelay = value; }
        [JsonIgnore] public int AfterAspirateWaitTime { get => afterAspirateDelay; set => afterAspirateDelay = value; }
        [JsonIgnore] public bool OpenAfterLiquidIdle { get => isKnockWall; set => isKnockWall = value; }
        [JsonIgnore] public int AfterLiquidDirection { get => knockDirection; set => knockDirection = value; }
        [JsonIgnore] public float AfterLiquidDistance { get => knockWellxOryAxisVal; set => knockWellxOryAxisVal = value; }
        [JsonIgnore] public float AfterLiquidSpeed { get => knockSpeed; set => knockSpeed = value; }
        [JsonIgnore] public int AfterLiquidWaitTime { get => knockWallDelay; set => knockWallDelay = value; }
        [JsonIgnore] public float AfterLiquidZ { get => knockWellzAxisVal; set => knockWellzAxisVal = value; }
        /// <summary>The touch-off is on with a direction other than 1-4.</summary>
        [JsonIgnore] public bool InvalidDirection => OpenAfterLiquidIdle && (AfterLiquidDirection < 1 || AfterLiquidDirection > 4);
    }
}
