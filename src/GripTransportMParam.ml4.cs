namespace DriverLib.Engine
{
    // Settings the Elisa machine (MachineElisa) reads from this parameter.
    public partial class GripTransportMParam
    {
        public int ColletDropHeight { get; set; }
        public int ColletDropXDistance { get; set; }
        public int ColletDropYDistance { get; set; }
        public int ColletPickHeight { get; set; }
        public float DestinationTubeGripperJawsDistance { get; set; }
        public float DestinationTubeX { get; set; }
        public float DestinationTubeY { get; set; }
        public float DestinationTubeZ { get; set; }
        public float DestinationTubeZSafe { get; set; }
        public float FinishByPass { get; set; }
        public float GXPulse { get; set; }
        public float GripDeckGap { get; set; }
        public float GripDistance { get; set; }
        public float GripWidth { get; set; }
        public float GripXPos { get; set; }
        public float GripZPos { get; set; }
        public float GripperOpenDistance { get; set; }
        public float GripperV { get; set; }
        public float InResetOutGap { get; set; }
        public bool IsGripperFirst { get; set; }
        public int OpenMode { get; set; }
        public float OpenOffset { get; set; }
        public int RandomOffsetRangeX { get; set; }
        public float SafeGap { get; set; }
        public float SourceTubeZSafe { get; set; }
        public float TipGripperDistance { get; set; }
    }
}
