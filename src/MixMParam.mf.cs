using Newtonsoft.Json;

namespace DriverLib.Engine
{
    /// <summary>
    /// Second names the MITAFEN Mix reads: volume and count, the well point (x/y), the safe height (base z),
    /// the aspirate/dispense limits (well top z / well bottom z), the layer each side works from
    /// (1 = from the top limit, 2 = from the bottom limit) with its distance, and the air gap.
    /// </summary>
    public partial class MixMParam
    {
        [JsonIgnore] public float mixVolume { get => mixvolume; set => mixvolume = value; }
        [JsonIgnore] public int mixCircles { get => mixCount; set => mixCount = value; }
        [JsonIgnore] public float safeZ { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float mixPos { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float mixPosY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float mixPosAspLimit { get => wellzAxisVal; set => wellzAxisVal = value; }
        [JsonIgnore] public float mixPosDisLimit { get => wellBottomzAxisVal; set => wellBottomzAxisVal = value; }
        [JsonIgnore] public int mixLayer { get => mixAspiratePositionValue; set => mixAspiratePositionValue = value; }
        [JsonIgnore] public int blowLayer { get => mixDispensePositionValue; set => mixDispensePositionValue = value; }
        [JsonIgnore] public float mixPosInterval { get => mixAspirateDistance; set => mixAspirateDistance = value; }
        [JsonIgnore] public float blowPosInterval { get => mixDispenseDistance; set => mixDispenseDistance = value; }
        [JsonIgnore] public float airVolume { get => beforeAirpAxisVal; set => beforeAirpAxisVal = value; }
        /// <summary>Liquid level (volume) in the tip set before the aspirate and before the dispense strokes.</summary>
        public float mixHeight { get; set; }
        public float blowHeight { get; set; }
        /// <summary>A layer other than 1 (top limit) or 2 (bottom limit) names no height.</summary>
        [JsonIgnore] public bool IsLayerError => (mixLayer != 1 && mixLayer != 2) || (blowLayer != 1 && blowLayer != 2);
    }
}
