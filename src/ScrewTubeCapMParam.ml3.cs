namespace DriverLib.Engine
{
    // Settings the MITAFEN machine (MachineMITAFEN) reads from this parameter.
    public partial class ScrewTubeCapMParam
    {
        public bool AutoMove { get; set; }
        public float CapDiameter { get; set; }
        public float CapGripForce { get; set; }
        public float CapGripOffset { get; set; }
        public float CapGripSpace { get; set; }
        public float CapOpenOffset { get; set; }
        public float CapReleaseSpace { get; set; }
        public float CapX { get; set; }
        public float CapY { get; set; }
        public float CapZ { get; set; }
        public bool KeepCap { get; set; }
        public float PlateHeight { get; set; }
        public float PlateName { get; set; }
        public float PlateOffsetZ { get; set; }
        public float SafeZ { get; set; }
        public float ScrewAngle { get; set; }
        public float SlotNo { get; set; }
        public float[] Steps { get; set; }
        public float[] TravelList { get; set; }
        public float TubeCol { get; set; }
        public float TubeColIndex { get; set; }
        public float TubeDiameter { get; set; }
        public float TubeGripForce { get; set; }
        public float TubeGripOffset { get; set; }
        public float TubeGripSpace { get; set; }
        public float TubeIndex { get; set; }
        public float TubeInteval { get; set; }
        public float TubeOpenOffset { get; set; }
        public float TubeRackIndex { get; set; }
        public float TubeRackNo { get; set; }
        public float TubeReleaseSpace { get; set; }
        public float TubeX { get; set; }
        public float TubeY { get; set; }
        public float UnitInterval { get; set; }
        public float X { get; set; }
        public float X2 { get; set; }
        public float Y { get; set; }
        public float Y2 { get; set; }
        public float Z { get; set; }
        public float ZTravel { get; set; }
    }
}
