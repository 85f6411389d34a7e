// Names the X9 machine's MultiChoice (MachineX9.9.cs) reads: each is one of the parameter's own
// values under the name this job uses.
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class ChoiceByArrayMParamSH
    {
        /// <summary>Pick points, one per entry of TipIds.</summary>
        [JsonIgnore] public float[] X { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float[] Y { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float[] Z { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public int Count { get => channelCount; set => channelCount = value; }
        [JsonIgnore] public float[] TipSeparationDistance { get => yChannelUnequalGapVal; set => yChannelUnequalGapVal = value; }
        [JsonIgnore] public string CultureDish { get => latticeName; set => latticeName = value; }
        [JsonIgnore] public float TipLen { get => currentLengthOfTip; set => currentLengthOfTip = value; }
        [JsonIgnore] public float Safeheight { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float TipDelta { get => zPressDownVal; set => zPressDownVal = value; }
        [JsonIgnore] public int PickTipDelayTime { get => choiceAfterDelay; set => choiceAfterDelay = value; }
        /// <summary>2: pick the next point while the last pick is being confirmed.</summary>
        [JsonIgnore] public int PickMode { get => choiceActionMode; set => choiceActionMode = value; }
        [JsonIgnore] public float PickTipXAxisForward { get => xAxisOffsetVal; set => xAxisOffsetVal = value; }
        [JsonIgnore] public float PickTipTecForward { get => yAxisOffsetVal; set => yAxisOffsetVal = value; }
    }
}
