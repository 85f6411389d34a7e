using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Names MachineElisa.Place reads. An alias reads and writes the first-commit member (one store
    // per value); the others are values only this machine takes.
    public partial class GripTransportMParam
    {
        /// <summary>The place point: arm X, arm Y, the place depth (Z) and the safe height.</summary>
        [JsonIgnore] public float GripDeckGap { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float InResetOutGap { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float FinishByPass { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float SafeGap { get => basezAxisVal; set => basezAxisVal = value; }
        /// <summary>Gripper axis target while carrying, the extra width it opens by, and the XY offset of the approach point.</summary>
        public float GXPulse { get; set; }
        public float GripWidth { get; set; }
        public float GripXPos { get; set; }
        public float GripZPos { get; set; }
        /// <summary>Height above the place depth from which the last approach is made (0: a fixed 20).</summary>
        public float GripDistance { get; set; }
        /// <summary>Release: below 3 the first open width, else the second; the offset is added per jaw.</summary>
        public float OpenMode { get; set; }
        public float OpenOffset { get; set; }

        // MachineElisa.Pick: the tube point (X, Y, depth Z and its safe Z), the gripper Y safe
        // position, the speed, the jaw distances and the collet drop/pick offsets.
        [JsonIgnore] public float DestinationTubeX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float DestinationTubeY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float DestinationTubeZ { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float DestinationTubeZSafe { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float GripperV { get => gripSpeed; set => gripSpeed = value; }
        public float SourceTubeZSafe { get; set; }
        public float DestinationTubeGripperJawsDistance { get; set; }
        public float TipGripperDistance { get; set; }
        public float GripperOpenDistance { get; set; }
        /// <summary>Passed as the last argument of the closing move; must not be 0.</summary>
        public float RandomOffsetRangeX { get; set; }
        public bool IsGripperFirst { get; set; }
        public float ColletDropHeight { get; set; }
        public float ColletDropXDistance { get; set; }
        public float ColletDropYDistance { get; set; }
        public float ColletPickHeight { get; set; }
    }
}
