using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Second names that MachineX3.LoadTip(LoadTipsMParamSH) reads; each one reads and writes
    // the property of the first name, so there is one store per value.
    public partial class LoadTipsMParamSH
    {
        [JsonIgnore] public int ArmId { get => armId; set => armId = value; }
        [JsonIgnore] public int[] Index1_6 { get => channelId; set => channelId = value; }
        [JsonIgnore] public float[] Positions { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float[] Pos { get => new[] { xAxisVal, yAxisVal }; set { xAxisVal = value[0]; yAxisVal = value[1]; } }
        [JsonIgnore] public int Index1_6Type { get => loadModel; set => loadModel = value; }
        [JsonIgnore] public float Index1_6Qmax { get => presstippower; set => presstippower = value; }
        [JsonIgnore] public float FocusHs { get => basezAxisVal; set => basezAxisVal = value; }

        // Values the X3 pick-up reads that have no first name, and the focus heights it writes.
        public float ElasticityFL { get; set; }
        public float PositionsFC { get; set; }
        public float Hs { get; set; }
        public float[] Focuses { get; set; }

        public string Info() => JsonConvert.SerializeObject(this);
    }
}
