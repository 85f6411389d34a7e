using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Names the MITAFEN Dispense reads. A second name reads and writes the property of the first
    // name (one store per value); the others (dilution, washer, plate tracing) are values only this
    // machine takes.
    public partial class DispenseMParam
    {
        [JsonIgnore] public int ArmIndex { get => armId; set => armId = value; }
        [JsonIgnore] public float XPos1 { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float XPos2 { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float ZPos1 { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float ZPos2 { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float DispenseVolume { get => pAxisVal; set => pAxisVal = value; }
        [JsonIgnore] public float DispenseSpeed { get => dispenseSpeed; set => dispenseSpeed = value; }
        [JsonIgnore] public float ZSpeed { get => dispenseEnterSpeed; set => dispenseEnterSpeed = value; }
        [JsonIgnore] public float CleanZSpeed { get => dispenseOutSpeed; set => dispenseOutSpeed = value; }
        public bool CheckMode { get; set; }
        public float PitchOffVolume { get; set; }
        public float PitchOffSpeed { get; set; }
        public bool Dilution { get; set; }
        public bool DilutionDispense { get; set; }
        public float DilutionVolume { get; set; }
        public bool DilutionAir { get; set; }
        public float DilutionAirVolume { get; set; }
        public bool WashDispenseMode { get; set; }
        public float WasherDispenseVolume { get; set; }
        public int WasherDispenseTimes { get; set; }
        public float WasherAspirateSpeed { get; set; }
        public float WasherDispenseSpeed { get; set; }
        public int WashSource { get; set; }
        public int WashTarget { get; set; }
        public float WasherPos1 { get; set; }
        public float WasherPos3 { get; set; }
        public float WasherPosOffset { get; set; }
        public float WasherPos2Offset { get; set; }
        public bool TracePlateMode { get; set; }
        public int PlatePosition { get; set; }
        public float PlatePosOffset { get; set; }
        public float PlateWidth { get; set; }
        public float XDistance { get; set; }
        public float YDistance { get; set; }
        public float PreAspirateZSpeed { get; set; }
        public int PreAspirateState { get; set; }
        public int DispensingState { get; set; }
        public int DispensedState { get; set; }
    }
}
