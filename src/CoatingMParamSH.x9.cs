// Names the X9 machine's Coating (MachineX9.3.cs) reads: the plates, positions, heights, gaps and
// shape are the parameter's own fields; the rest are values only this job takes or writes.
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class CoatingMParamSH
    {
        [JsonIgnore] public int ArmId { get => armId; set => armId = value; }
        /// <summary>Channels (1-based) that coat, one plate each.</summary>
        [JsonIgnore] public int[] Plates { get => channelId; set => channelId = value; }
        /// <summary>X and Y of the first channel's plate (mound).</summary>
        [JsonIgnore] public float MoundXFirstX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float MoundXFirstY { get => yAxisVal; set => yAxisVal = value; }
        /// <summary>Pipetting height per plate.</summary>
        [JsonIgnore] public float[] PipettingZs { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float[] MoundSpreadDistance { get => yChannelUnequalGapVal; set => yChannelUnequalGapVal = value; }
        /// <summary>Plate top height; 0 is refused. Written by the job: the mean of the plate heights.</summary>
        [JsonIgnore] public float PlateTopZ { get => basezAxisVal; set => basezAxisVal = value; }
        /// <summary>The last digit is the move shape (0: one point; 3: press in place).</summary>
        [JsonIgnore] public int Mode { get => coatingShape; set => coatingShape = value; }
        [JsonIgnore] public string BaseDeviceID { get => latticeName; set => latticeName = value; }
        /// <summary>"x,y" of the measured base device (scan mode).</summary>
        [JsonIgnore] public string BaseDevicePos { get => centerPointVal; set => centerPointVal = value; }
        /// <summary>Coating area: outer and inner size and width (GetMovePoint).</summary>
        public float CoatingAreaXIn { get; set; }
        public float CoatingAreaYIn { get; set; }
        public float CoatingAreaXOut { get; set; }
        public bool ScanMode { get; set; }
        public float PlateLength { get; set; }
        /// <summary>Extra up/down presses at the pipetting height.</summary>
        public int AtlasTwoTimes { get; set; }
        public int SlowSpeedOfZ { get; set; }
        /// <summary>Written by the job: the first plate's head position.</summary>
        public float PipettingZ { get; set; }
    }
}
