using Newtonsoft.Json;

namespace DriverLib.Engine
{
    /// <summary>The names the MITAFEN OpenTubeCap reads the parameter under (each the same value as its neighbour, or its own).</summary>
    public partial class ScrewTubeCapMParam
    {
        /// <summary>Tube X/Y, the Z it grips at and the safe Z it returns to.</summary>
        [JsonIgnore] public float X { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float Y { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float Z { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float SafeZ { get => basezAxisVal; set => basezAxisVal = value; }
        /// <summary>Cap gripper X/Y.</summary>
        [JsonIgnore] public float X2 { get => x2AxisVal; set => x2AxisVal = value; }
        [JsonIgnore] public float Y2 { get => y2AxisVal; set => y2AxisVal = value; }
        [JsonIgnore] public int SlotNo { get => slotNo; set => slotNo = value; }
        [JsonIgnore] public int TubeRackNo { get => tubeRackNo; set => tubeRackNo = value; }
        [JsonIgnore] public int TubeCol { get => tubeCol; set => tubeCol = value; }
        [JsonIgnore] public float TubeDiameter { get => tubeDiameter; set => tubeDiameter = value; }
        [JsonIgnore] public float CapDiameter { get => capDiameter; set => capDiameter = value; }
        /// <summary>How far each jaw squeezes past the diameter (push) and opens beyond it (expand).</summary>
        [JsonIgnore] public float TubeGripOffset { get => tubePushDistance; set => tubePushDistance = value; }
        [JsonIgnore] public float TubeOpenOffset { get => tubeExpandDistance; set => tubeExpandDistance = value; }
        [JsonIgnore] public float CapGripOffset { get => capPushDistance; set => capPushDistance = value; }
        [JsonIgnore] public float CapOpenOffset { get => capExpandDistance; set => capExpandDistance = value; }
        [JsonIgnore] public float TubeGripForce { get => tubePushForce; set => tubePushForce = value; }
        [JsonIgnore] public float CapGripForce { get => capPushForce; set => capPushForce = value; }
        /// <summary>The turning speed (%), the turns (degrees each) and the lift per full turn (the thread's pitch).</summary>
        [JsonIgnore] public float UnitInterval { get => capScrewSpeed; set => capScrewSpeed = value; }
        [JsonIgnore] public float[] Steps { get => capScrewAngle; set => capScrewAngle = value; }
        [JsonIgnore] public float TubeInteval { get => tubeScrewPitch; set => tubeScrewPitch = value; }
        // The names CloseTubeCap reads them under.
        [JsonIgnore] public float TubeX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float TubeY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float CapZ { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float CapX { get => x2AxisVal; set => x2AxisVal = value; }
        [JsonIgnore] public float CapY { get => y2AxisVal; set => y2AxisVal = value; }
        [JsonIgnore] public int TubeIndex { get => slotNo; set => slotNo = value; }
        [JsonIgnore] public int TubeRackIndex { get => tubeRackNo; set => tubeRackNo = value; }
        [JsonIgnore] public int TubeColIndex { get => tubeCol; set => tubeCol = value; }
        [JsonIgnore] public float TubeGripSpace { get => tubePushDistance; set => tubePushDistance = value; }
        [JsonIgnore] public float TubeReleaseSpace { get => tubeExpandDistance; set => tubeExpandDistance = value; }
        [JsonIgnore] public float CapGripSpace { get => capPushDistance; set => capPushDistance = value; }
        [JsonIgnore] public float CapReleaseSpace { get => capExpandDistance; set => capExpandDistance = value; }
        [JsonIgnore] public float ScrewAngle { get => capScrewSpeed; set => capScrewSpeed = value; }
        [JsonIgnore] public float[] TravelList { get => capScrewAngle; set => capScrewAngle = value; }
        [JsonIgnore] public float ZTravel { get => tubeScrewPitch; set => tubeScrewPitch = value; }
        /// <summary>The cap gripper already holds the cap (kept by OpenTubeCap): the cap pick is skipped.</summary>
        public bool AutoMove { get; set; }
        /// <summary>The plate's heights (taken from calibration when the plate is known).</summary>
        public float[] PlateHeight { get; set; }
        /// <summary>Keep the cap in the cap gripper after opening (else it is dropped).</summary>
        public bool KeepCap { get; set; }
        /// <summary>The plate the tube stands in, and its Z offset (taken from calibration when the plate is known).</summary>
        public string PlateName { get; set; }
        public float PlateOffsetZ { get; set; }
    }
}
