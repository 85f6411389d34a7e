using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Second names that MachineBase.LoadTip(LoadTipsMParamSH) reads; each one reads and writes
    // the property of the first name, so there is one store per value.
    public partial class LoadTipsMParamSH
    {
        [JsonIgnore] public int atArmId { get => armId; set => armId = value; }
        [JsonIgnore] public float Position0X { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float Position0Y { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float[] Position0Z { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public int[] SH_AtDecks { get => channelId; set => channelId = value; }
        [JsonIgnore] public float IntilizationHeigh { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float SH_PressDepth { get => presstippower; set => presstippower = value; }
        [JsonIgnore] public int StepNum { get => loadModel; set => loadModel = value; }

        // Values the SH pick-up reads or writes that have no first name.
        public float SH_IntilizationHeigh { get; set; }
        public float[] SH_SafeSetZ { get; set; }
        public int SH_LoadTipStartArea { get; set; }
        public int SH_LoadTipAreaType { get; set; }
        public int SH_ResultTipArea { get; set; }

        /// <summary>
        /// Runs beside the pick-up until the call ends (LoadTip starts it as a Task and cancels it
        /// in finally). Nothing in the tree says what it gathers, so it reads nothing.
        /// </summary>
        public void GetAttr()
        {
        }
    }
}
