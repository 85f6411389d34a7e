using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Second names that MachineBase.Mix(MixMParam) reads; each one reads and writes the property
    // of the first name, so there is one store per value.
    public partial class MixMParam
    {
        [JsonIgnore] public int ArmID { get => armId; set => armId = value; }
        [JsonIgnore] public float X { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float Y { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float Z { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float VialTopOffset { get => wellzAxisVal; set => wellzAxisVal = value; }
        [JsonIgnore] public float VialBottomOffset { get => wellBottomzAxisVal; set => wellBottomzAxisVal = value; }
        [JsonIgnore] public int MixCycles { get => mixCount; set => mixCount = value; }
        [JsonIgnore] public float MixVolume { get => mixvolume; set => mixvolume = value; }
        [JsonIgnore] public float MixDepthOffset { get => beforeAirpAxisVal; set => beforeAirpAxisVal = value; }
        [JsonIgnore] public int VialTopMixDepthOffsetMark { get => mixAspiratePositionValue; set => mixAspiratePositionValue = value; }
        [JsonIgnore] public float VialTopMixDepthOffsetDuration { get => mixAspirateDistance; set => mixAspirateDistance = value; }
        [JsonIgnore] public int CurveMixStartDepthOffsetMark { get => mixDispensePositionValue; set => mixDispensePositionValue = value; }
        [JsonIgnore] public float CurveMixStartDepthOffsetDuration { get => mixDispenseDistance; set => mixDispenseDistance = value; }
        [JsonIgnore] public float TipSpace { get => mixAspirateSpeed; set => mixAspirateSpeed = value; }
        [JsonIgnore] public float BlowoutAspiratePositionZ { get => mixDispenseSpeed; set => mixDispenseSpeed = value; }

        // Stops the mix after the move over the well; it has no first name.
        public bool IsCzero { get; set; }
    }
}
