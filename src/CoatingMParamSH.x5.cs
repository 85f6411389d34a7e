// Names the X5 machine's Coating (MachineX5.3.cs) reads: the point, channels, spacings, shape and counts are the
// parameter's own fields; the rest are values only this job takes or writes.
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class CoatingMParamSH
    {
        /// <summary>Channels (1-based) that coat.</summary>
        [JsonIgnore] public int[] TipsLocation { get => channelId; set => channelId = value; }
        [JsonIgnore] public float X0 { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float Y0 { get => yAxisVal; set => yAxisVal = value; }
        /// <summary>Coating height of each channel.</summary>
        [JsonIgnore] public float[] Z0 { get => zAxisVal; set => zAxisVal = value; }
        /// <summary>Spacings between the channels (none above 200).</summary>
        [JsonIgnore] public float[] HandingSpeed { get => yChannelUnequalGapVal; set => yChannelUnequalGapVal = value; }
        /// <summary>The height the channels travel at (written by the job as the channels' mean).</summary>
        [JsonIgnore] public float HandingZ { get => basezAxisVal; set => basezAxisVal = value; }
        /// <summary>Row and column code: its last digit is the coating shape (GetMovePoint).</summary>
        [JsonIgnore] public int rowAndColumn { get => coatingShape; set => coatingShape = value; }
        /// <summary>Shield strokes after lowering (shape 3).</summary>
        [JsonIgnore] public int F { get => zAxisOffsetCount; set => zAxisOffsetCount = value; }
        /// <summary>Y distance between neighbouring channels over the plate.</summary>
        [JsonIgnore] public float Distance { get => yChannelGapVal; set => yChannelGapVal = value; }
        /// <summary>Plate corner "x,y[,z]".</summary>
        [JsonIgnore] public string plateLocations { get => centerPointVal; set => centerPointVal = value; }
        /// <summary>GetMovePoint's outer and inner diameters and width/height (Accmut).</summary>
        public float F_Area { get; set; }
        public float F_Speed { get; set; }
        public float Accmut { get; set; }
        /// <summary>Object diameter subtracted from the measured heights; 0 is refused.</summary>
        public float Diameters { get; set; }
        /// <summary>True: the heights come from the measurement kept under FileName.</summary>
        public bool MXJC { get; set; }
        public string FileName { get; set; }
        /// <summary>Speed of the X moves between coating points (0: 30).</summary>
        public float Ccgz { get; set; }
        /// <summary>Written by the job: the first channel's Y.</summary>
        public float HandingY { get; set; }
    }
}
