using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Members the base Choice (MachineBase.31.cs, MachineBase.30.cs) reads.
    public partial class ChoiceMParam
    {
        [JsonIgnore] public int ArmId { get => armId; set => armId = value; }
        public int SpotNum { get; set; }
        public float PickPosX { get; set; }
        public float PickPosY { get; set; }
        public float TipPos_Z { get; set; }
        public float PickSupplies_MoveRelVal_mm { get; set; }
        public float SupportZ { get; set; }
        public bool AdjustTipPickVolume_Enable { get; set; }
        public string Camera { get; set; }
        public float TipOffsetPickPos_x { get; set; }
        public float TipOffsetPickPos_y { get; set; }
        public int Id { get; set; }
        public int TipMoundId { get; set; }
        public float TipHighAtTipMound { get; set; }
        public float TipPosAtTipMound { get; set; }
        [JsonIgnore] public float X { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float Y { get => yAxisVal; set => yAxisVal = value; }
        public float IncreaseZ { get; set; }
        public float IncreaseBufferPos { get; set; }
    }
}
