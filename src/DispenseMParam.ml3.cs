namespace DriverLib.Engine
{
    // Settings the MITAFEN machine (MachineMITAFEN) reads from this parameter.
    public partial class DispenseMParam
    {
        public float ArmIndex { get; set; }
        public bool CheckMode { get; set; }
        public float CleanZSpeed { get; set; }
        public bool Dilution { get; set; }
        public bool DilutionAir { get; set; }
        public float DilutionAirVolume { get; set; }
        public bool DilutionDispense { get; set; }
        public float DilutionVolume { get; set; }
        public float DispenseSpeed { get; set; }
        public float DispenseVolume { get; set; }
        public float DispensedState { get; set; }
        public float DispensingState { get; set; }
        public float PitchOffSpeed { get; set; }
        public float PitchOffVolume { get; set; }
        public float PlatePosOffset { get; set; }
        public float PlatePosition { get; set; }
        public float PlateWidth { get; set; }
        public float PreAspirateState { get; set; }
        public float PreAspirateZSpeed { get; set; }
        public bool TracePlateMode { get; set; }
        public bool WashDispenseMode { get; set; }
        public int WashSource { get; set; }
        public int WashTarget { get; set; }
        public float WasherAspirateSpeed { get; set; }
        public float WasherDispenseSpeed { get; set; }
        public float WasherDispenseTimes { get; set; }
        public float WasherDispenseVolume { get; set; }
        public float WasherPos1 { get; set; }
        public int WasherPos2Offset { get; set; }
        public float WasherPos3 { get; set; }
        public int WasherPosOffset { get; set; }
        public float XDistance { get; set; }
        public float XPos1 { get; set; }
        public float XPos2 { get; set; }
        public float YDistance { get; set; }
        public float ZPos1 { get; set; }
        public float ZPos2 { get; set; }
        public float ZSpeed { get; set; }
    }
}
