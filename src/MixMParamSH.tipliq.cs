using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Second names that MachineBase.Mix(MixMParamSH) reads; each one reads and writes the
    // property of the first name, so there is one store per value.
    public partial class MixMParamSH
    {
        [JsonIgnore] public int ArmID { get => armId; set => armId = value; }
        [JsonIgnore] public int[] TipOrders { get => channelId; set => channelId = value; }
        [JsonIgnore] public float OperationX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float OperationY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float[] Altitudes { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float OperationZ { get => wellzAxisVal; set => wellzAxisVal = value; }
        [JsonIgnore] public float ZMax { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public int CirculatedCount { get => mixCount; set => mixCount = value; }
        [JsonIgnore] public float CirculatedVolume { get => mixvolume; set => mixvolume = value; }
        [JsonIgnore] public float Reserve { get => beforeAirpAxisVal; set => beforeAirpAxisVal = value; }
        [JsonIgnore] public int AspirateHeightType { get => mixAspiratePositionValue; set => mixAspiratePositionValue = value; }
        [JsonIgnore] public float AspirateHeightOffset { get => mixAspirateDistance; set => mixAspirateDistance = value; }
        [JsonIgnore] public float AspirateSpeed { get => mixAspirateSpeed; set => mixAspirateSpeed = value; }
        [JsonIgnore] public int DispenseHeightType { get => mixDispensePositionValue; set => mixDispensePositionValue = value; }
        [JsonIgnore] public float DispenseHeightOffset { get => mixDispenseDistance; set => mixDispenseDistance = value; }
        [JsonIgnore] public float DispenseSpeed { get => mixDispenseSpeed; set => mixDispenseSpeed = value; }

        /// <summary>The parameter as JSON: the SH mix logs it and reads its working copy back from it.</summary>
        public override string ToString() => JsonConvert.SerializeObject(this);

        // Values the SH mix reads that have no first name.
        public float CirculatedSpeed { get; set; }
        public bool IsInvalid { get; set; }
    }
}
