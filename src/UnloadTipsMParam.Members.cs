
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class UnloadTipsMParam
    {
        [JsonIgnore] public int ArmId { get => armId; set => armId = value; }
        [JsonIgnore] public float XPos { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float YPos { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float ZPos { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float SafeZPos { get => basezAxisVal; set => basezAxisVal = value; }
    

        public float disLoadFromTipY { get; set; }
        public float disTransY { get; set; }
        public float transXPos { get; set; }
        public float transYPos { get; set; }
    

        [JsonIgnore] public int ArmID { get => armId; set => armId = value; }
        [JsonIgnore] public float X { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float Y { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float Z { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float A { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public bool HasPushTip { get => isPullTip; set => isPullTip = value; }

    
    

        [JsonIgnore] public int Arm { get => armId; set => armId = value; }
        public float JzzDelt_y { get; set; }
        public float JzzDelt_z { get; set; }
        public bool sameJzzpos { get; set; }
    
    

        [JsonIgnore] public float AX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float AY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float AZ { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float SafeZ { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public bool IsInit { get => isPullTip; set => isPullTip = value; }
        [JsonIgnore] public float offsetX { get => pull_offset_x; set => pull_offset_x = value; }
        [JsonIgnore] public float offsetY { get => pull_offset_y; set => pull_offset_y = value; }
        [JsonIgnore] public float offsetZ { get => pull_offset_z; set => pull_offset_z = value; }
    
    }

    // Second names that MachineBase.UnloadTip(UnloadTipsMParam) reads; each one reads and writes
    // the property of the first name, so there is one store per value.

    // Settings the Lite machine (MachineLite) reads from this parameter. A second name of a value
    // that already has a store reads and writes that store.

    // Names the NucleicAcid_1 / NucleicAcid_2 / mRNA machines read. An alias reads and writes
    // the property of the first name (one store per value); the others are values only these
    // machines take.

    // Settings the Lite200 machine (MachineLite200) reads from this parameter. A second name of a
    // value that already has a store reads and writes that store.

    // Names the T200 machine's UnloadTip reads: the rack position, the safe height and the pull-off offset.
}
