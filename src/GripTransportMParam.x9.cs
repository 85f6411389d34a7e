// Names the X9 machine's Pick and Place (MachineX9.10.cs, MachineX9.11.cs) read: the target position
// and object width are the parameter's own fields; the rest are values only these jobs take.
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class GripTransportMParam
    {
        [JsonIgnore] public float Posx { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float Posy { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float PosZ { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float gripWidth { get => objectWidth; set => objectWidth = value; }
        /// <summary>Speed of the gripper moves, and the arm speed ratio (acceleration/deceleration) of the arm moves.</summary>
        public int moveVelocity { get; set; }
        public float AcDcRatio { get; set; }
        /// <summary>X the arm retreats to before approaching Posx; not beyond Posx.</summary>
        public float SafePosx { get; set; }
        public float axisYpos { get; set; }
        public float axisZpos { get; set; }
        public float objectHeight { get; set; }
        public float gripHeight { get; set; }
        public float gripLength { get; set; }
        public float gripOffset { get; set; }
        public float force { get; set; }
        public float breakDistance { get; set; }
        public float releaseDistance { get; set; }
        public float xOffset { get; set; }
        public float yOffset { get; set; }
        public float zOffset { get; set; }
        public float IncreaseX { get; set; }
        public float IncreaseY { get; set; }
        public float ExcessY { get; set; }
        public float PitchD { get; set; }
        public float ThicknessMaterialSource { get; set; }
        /// <summary>Below 3: glass/EVA; otherwise TPT; and the number of sheets already placed.</summary>
        public int MaterialType { get; set; }
        public int MaterialNum { get; set; }
    }
}
