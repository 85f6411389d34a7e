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

namespace DriverLib.Engine
{
    // X5 Pick: the item point (arm X, Y, the Z band ItemY1..ItemY2 and its offset), the gripper Y at the item and above it,
    // the jaw's gap and the item size class, the safe distance and the gripper Y tilt.
    public partial class GripTransportMParam
    {
        public float ItemX { get; set; }
        public float ItemY { get; set; }
        public float ItemY1 { get; set; }
        public float ItemY2 { get; set; }
        public float ItemY2Offset { get; set; }
        public float ItemYTop { get; set; }
        public float ItemZ { get; set; }
        public float ItemZTop { get; set; }
        public float ItemSZ { get; set; }
        /// <summary>Below 3: the small opening; otherwise the large one.</summary>
        public int ItemZNum { get; set; }
        public float ItemZDistance { get; set; }
        /// <summary>Gap kept while carrying; 0 is refused.</summary>
        public float TransportSafeDistance { get; set; }
        public float AngleZ { get; set; }
    }
}
