using Newtonsoft.Json;

namespace DriverLib.Engine
{
    /// <summary>
    /// Second names the MITAFEN LoadTip reads: the arm's serial number is armId; the start point
    /// (X, Y and the lift height Z) and the load (press) height are the tip rack's x/y, base z and z.
    /// </summary>
    public partial class LoadTipsMParam
    {
        [JsonIgnore] public int SerialNo { get => armId; set => armId = value; }
        [JsonIgnore] public float StartLocalX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float StartLocalY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float StartLocalZ { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float LoadZMm { get => zAxisVal; set => zAxisVal = value; }
        /// <summary>The tip (head) type being loaded, as the caller names it.</summary>
        public string HeadType { get; set; }
    }
}
