// Values the X9 machine's Choice (MachineX9.2.cs) reads from this parameter.
namespace DriverLib.Engine
{
    public partial class ChoiceMParamSH
    {
        /// <summary>Number of substrate guide boards; 0 is refused.</summary>
        public int BoardCount { get; set; }
        /// <summary>Spacing of the stations under the channels; a 0 is refused.</summary>
        public float[] StationSpacings { get; set; }
        public float StartX { get; set; }
        public float StartY { get; set; }
        /// <summary>Lowering height per selected channel (the first seeds the find point).</summary>
        public float[] PosZ { get; set; }
        /// <summary>Selected channels, 1-based.</summary>
        public int[] TipIds { get; set; }
        public float SafeZ { get; set; }
        public bool UseDistanceMeasure { get; set; }
        /// <summary>Plate type, the key of the configured culture-dish distances.</summary>
        public string PlateType { get; set; }
        /// <summary>Dwell at the lowered height, in milliseconds.</summary>
        public int DelayTime { get; set; }
        /// <summary>Written by the job: mean find height and the first find point's Y.</summary>
        public float AverageZ { get; set; }
        public float FindPosY { get; set; }
    }
}
