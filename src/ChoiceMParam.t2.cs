using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Names MachineT200.Choice reads. An alias reads and writes the existing member (one store
    // per value); the others are values only this machine takes.
    public partial class ChoiceMParam
    {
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
}
