using DriverLibrary;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Second names that MachineBase.UnloadTip(UnloadTipsMParamSH) reads; each one reads and
    // writes the property of the first name, so there is one store per value.
    public partial class UnloadTipsMParamSH
    {
        [JsonIgnore] public int ArmNo { get => armId; set => armId = value; }
        [JsonIgnore] public int[] TipIds { get => channelId; set => channelId = value; }
        [JsonIgnore] public float PipetteX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float PipetteY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float[] TipFixDepth { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float DestinationPosition { get => basezAxisVal; set => basezAxisVal = value; }

        /// <summary>The first channel's position: X, Y and the first Z (UnloadTips).</summary>
        [JsonIgnore] public Point3D startPoint => new Point3D(xAxisVal, yAxisVal, zAxisVal != null && zAxisVal.Length > 0 ? zAxisVal[0] : 0f);

        // Values the unload jobs read that have no first name: the tip sensor depth, the Z speed
        // and the kind of unload (2: per channel).
        public float TipSensorDepth { get; set; }
        public float zSpeedVal { get; set; } = 100f;
        public int workType { get; set; }
    }
}
