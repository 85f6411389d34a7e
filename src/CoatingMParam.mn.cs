using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Names the NucleicAcid_1 / NucleicAcid_2 / mRNA machines read. An alias reads and writes
    // the property of the first name (one store per value); the others are values only these
    // machines take.
    public partial class CoatingMParam
    {
        [JsonIgnore] public string Culture { get => CultureVesselName; set => CultureVesselName = value; }
        [JsonIgnore] public float RunSpeed { get => coatingSpeed; set => coatingSpeed = value; }
        public float PlatePosX { get; set; }
        public float HoleStepX { get; set; }
        public float PlateWight { get; set; }
        public int GetTipShakeTimes { get; set; }
        public bool IsScanTip { get; set; }
        public string ScanTipBoxFirstPosPhy { get; set; }
        public float ShakeDistance { get; set; }
        public float ShakeSpeed { get; set; }
        public float TipBoxHeigth { get; set; }
        public float TipPlateFirstPosX { get; set; }
        public float TipPlateFirstPosY { get; set; }
        public float TipSafeHeigth { get; set; }
    }
}
