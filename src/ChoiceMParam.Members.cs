
using Newtonsoft.Json;

namespace DriverLib.Engine
{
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
    

        [JsonIgnore] public float x { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float y { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float pipetteInsertDepth { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public string templateName { get => latticeName; set => latticeName = value; }
        public float holeDepth { get; set; }
        public int sampleRow { get; set; }
        public float suckInDepth { get; set; }
        public float suckInLen { get; set; }
        public float tipHeight { get; set; }
        public bool useCultureDistance { get; set; }
        public float YasukiehowiReserve { get; set; }
    
    

        public int Arm_Id { get; set; }
        public float Arm_OffSet_X { get; set; }
        public float Arm_OffSet_Y { get; set; }
        public bool Is_Head { get; set; }
        public int PitchHoleCount { get; set; }
        public float X_OffSet { get; set; }
        public float Y_OffSet { get; set; }
        public float Z { get; set; }
        public float Z_OffSet { get; set; }

        /// <summary>The parameter as JSON text: Choice logs it and reads its copy back from it.</summary>
        public override string ToString() => Newtonsoft.Json.JsonConvert.SerializeObject(this);
    

        [JsonIgnore] public float CoordX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float CoordY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float OffsetX { get => xAxisOffsetVal; set => xAxisOffsetVal = value; }
        [JsonIgnore] public float OffsetY { get => yAxisOffsetVal; set => yAxisOffsetVal = value; }
        [JsonIgnore] public float TargetPos { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float SafePos { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float TipLength { get => currentLengthOfTip; set => currentLengthOfTip = value; }
        public int WorkStation { get; set; }
        public int TipType { get; set; }
        public bool IsCultureDish { get; set; }
        public string CultureDishID { get; set; }
        public float MovePermitLen { get; set; }
        public string DistanceConstKey { get; set; }
    
    }

    // Members the base Choice (MachineBase.Choice.cs, MachineBase.ChoiceOld.cs) reads.

    // Names the NucleicAcid_1 / NucleicAcid_2 / mRNA machines read. An alias reads and writes
    // the property of the first name (one store per value); the others are values only these
    // machines take.

    // Settings the Lite200 machine (MachineLite200) reads from this parameter. A second name of a
    // value that already has a store reads and writes that store.

    // Names MachineT200.Choice reads. An alias reads and writes the existing member (one store
    // per value); the others are values only this machine takes.
}
