using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Members the base Coating(CoatingMParam) versions read (MachineBase.10/.11/.8/.9.cs, DriverLib.Engine.RobotQuery.cs).
    public partial class CoatingMParam
    {
        [JsonIgnore] public int ArmId { get => armId; set => armId = value; }
        [JsonIgnore] public int ArmID { get => armId; set => armId = value; }
        public float Speed { get; set; }
        // MachineBase.10.cs
        public float WriteArea { get; set; }
        public float TipBoxArea { get; set; }
        public float ImageCols { get; set; }
        public float TubePitch { get; set; }
        public float Lform_X { get; set; }
        public float Lform_Y { get; set; }
        public float Hform { get; set; }
        public float Fform { get; set; }
        public bool IsUseDisIndex { get; set; }
        public string CultureVesselName { get; set; }
        public string DistanceMapReferencePointInCultureVesselIncoordinate { get; set; }
        public int Repeats { get; set; }
        public float AddHeight { get; set; }
        // MachineBase.11.cs
        public int coatingNum { get; set; }
        public float InkVolume { get; set; }
        public float TipOffsetZ { get; set; }
        public float EtchOffsetZ { get; set; }
        public float InkZ { get; set; }
        public float AspirateVacuum { get; set; }
        public bool IsEtch { get; set; }
        public float ReleasePositionX { get; set; }
        public float ReleasePositionY { get; set; }
        public int releaseCountX { get; set; }
        public int releaseCountY { get; set; }
        public float releaseIntervalX { get; set; }
        public float releaseIntervalY { get; set; }
        public string EtchBoxCoorCode { get; set; }
        public string VacOriginPointOffset { get; set; }
        public float TipOffsetZOffset { get; set; }
        public int CoatingFrequency { get; set; }
        // MachineBase.8.cs
        public int Counts { get; set; }
        public int Arm { get; set; }
        public float Width { get; set; }
        public float Pitch { get; set; }
        public float Height { get; set; }
        public float Gap { get; set; }
        public float CenterHeightOffsetZ { get; set; }
        public float ApplyPresureOffsetZ { get; set; }
        public bool UseGlobalCulturePlateDistance { get; set; }
        public string DropOffset { get; set; }
        public float FetchOffsetX { get; set; }
        public float FetchOffsetY { get; set; }
        public float CalibrationX { get; set; }
        public float CalibrationY { get; set; }
        public float DropOffsetZ { get; set; }
        public float TagetSpace { get; set; }
        // MachineBase.9.cs
        public int Type { get; set; }
        public float Diameter { get; set; }
        public float Interval { get; set; }
        public float MaxDiameter { get; set; }
        public float MaterialDiameter { get; set; }
        public string StartPosition { get; set; }
        public float CenterX { get; set; }
        public float CenterY { get; set; }
        public float CoatingZ { get; set; }
        public float SafeZ { get; set; }
        public bool ForceMeasure { get; set; }
        public string CultureName { get; set; }
        public int JogCount { get; set; }
        public float JogHeight { get; set; }
        // DriverLib.Engine.RobotQuery.cs
        public int Id { get; set; }
        public float UseMaxHeight { get; set; }
        public float BaseHeight { get; set; }
        public float LimitHeight { get; set; }
        public float OverPortHeight { get; set; }
        public float PortHeight { get; set; }
        public Point BasePoint { get; set; }
        public float XYSpeed { get; set; }
    }
}
