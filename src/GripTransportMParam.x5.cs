// Names the X5 machine's Place (MachineX5.12.cs) reads: the place point, safe height and speed are the parameter's own
// fields; the rest are values only this job takes.
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class GripTransportMParam
    {
        /// <summary>Arm X and Y of the place point.</summary>
        [JsonIgnore] public float TransferPlacePositionZ { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float TransferGripPositionY { get => yAxisVal; set => yAxisVal = value; }
        /// <summary>Arm Z: the place depth and the safe height.</summary>
        [JsonIgnore] public float GetFeedbackForceMax { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float GetFeedbackForceMin { get => basezAxisVal; set => basezAxisVal = value; }
        /// <summary>Speed of the moves.</summary>
        [JsonIgnore] public float Pressure { get => gripSpeed; set => gripSpeed = value; }
        /// <summary>Gripper axis position over the rack, and the offsets added to it and to arm X.</summary>
        public float HighBulkPlacePos { get; set; }
        public float OffsetGripper { get; set; }
        public float OffsetX { get; set; }
        /// <summary>Gap the jaw opens by beyond the tube on each side.</summary>
        public float GSFromBulkBottom { get; set; }
        /// <summary>Below 3: the bottom rack; otherwise the top rack.</summary>
        public int PlaceAndGripAlias { get; set; }
    }
}
