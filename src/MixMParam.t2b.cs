using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Names the T200 machine's Mix reads. Heights: the safe (manual-tip) height is base z, the
    // mix-tip height the well bottom, the tip-distance height the well top; OpenTip/CloseTip say
    // which one the aspirate/dispense offset is taken from (1 top, 2 bottom). Volume/Volume2 are the
    // plunger settings before the aspirate and dispense strokes.
    public partial class MixMParam
    {
        [JsonIgnore] public float CheckingPositonX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float CheckingPositonY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float MoveZZeroToManualTip { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float MoveZZeroToMixTip { get => wellBottomzAxisVal; set => wellBottomzAxisVal = value; }
        [JsonIgnore] public float MoveZTipDistanceMixAxix { get => wellzAxisVal; set => wellzAxisVal = value; }
        [JsonIgnore] public int MixCircleNumber { get => mixCount; set => mixCount = value; }
        [JsonIgnore] public float MixViodCubageForVolume { get => mixvolume; set => mixvolume = value; }
        [JsonIgnore] public float EmptyViodCubage { get => beforeAirpAxisVal; set => beforeAirpAxisVal = value; }
        [JsonIgnore] public int OpenTip { get => mixAspiratePositionValue; set => mixAspiratePositionValue = value; }
        [JsonIgnore] public int CloseTip { get => mixDispensePositionValue; set => mixDispensePositionValue = value; }
        [JsonIgnore] public float MixCircles { get => mixAspirateDistance; set => mixAspirateDistance = value; }
        [JsonIgnore] public float TireCircles { get => mixDispenseDistance; set => mixDispenseDistance = value; }
        public float Volume { get; set; }
        public float Volume2 { get; set; }
        /// <summary>The liquid (mound/volume) check is on.</summary>
        public bool IsOpenCheckMound() => isSurvey;

        // What MixTip (MachineT200.11) reads: the nozzle points (x, y), the number of mix steps and the
        // wait after each slot (ms), the speed, and the grab press position with its limit.
        public System.Collections.Generic.List<System.Tuple<float, float>> nozzleInterval { get; set; } = new System.Collections.Generic.List<System.Tuple<float, float>>();
        public int mixTimes { get; set; }
        public int mixTime { get; set; }
        public int speed { get; set; }
        public float[] grabSinglePosition { get; set; } = new float[2];
    }
}
