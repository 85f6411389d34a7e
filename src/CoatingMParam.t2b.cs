using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Names the T200 machine's Coating reads. ArmInfo is the shape (its last digit; below 10 the
    // path is one merged contour), the lengths are the tip's outer and inner width and the coated
    // range (GetMovePoint's outer, inner and size), the width the tip length; the correction uses
    // the ultrasonic switch, the reference point text and the distance map key (lattice name).
    public partial class CoatingMParam
    {
        [JsonIgnore] public int ArmInfo { get => coatingShape; set => coatingShape = value; }
        [JsonIgnore] public float PosX { get => xAxisVal; set => xAxisVal = value; }
        [JsonIgnore] public float PosY { get => yAxisVal; set => yAxisVal = value; }
        [JsonIgnore] public float PosZ { get => zAxisVal; set => zAxisVal = value; }
        [JsonIgnore] public float PosZUp { get => basezAxisVal; set => basezAxisVal = value; }
        [JsonIgnore] public float CoatingLength { get => coatingTipsOutWidth; set => coatingTipsOutWidth = value; }
        [JsonIgnore] public float CoatingLengthY { get => coatingTipsInWidth; set => coatingTipsInWidth = value; }
        [JsonIgnore] public float CoatingLengthY2OrPitch2 { get => rangeVal; set => rangeVal = value; }
        [JsonIgnore] public float CoatingWidth { get => currentLengthOfTip; set => currentLengthOfTip = value; }
        [JsonIgnore] public bool CorrectionDistance { get => enableSupersonic; set => enableSupersonic = value; }
        [JsonIgnore] public string CorrectionRange { get => centerPointVal; set => centerPointVal = value; }
        [JsonIgnore] public string TipHeadDiameter { get => latticeName; set => latticeName = value; }
        [JsonIgnore] public int CoatingCount { get => zAxisOffsetCount; set => zAxisOffsetCount = value; }
        [JsonIgnore] public float HopHeight { get => zAxisOffsetVal; set => zAxisOffsetVal = value; }
        [JsonIgnore] public float CoatVelocityY { get => coatingSpeed; set => coatingSpeed = value; }
    }
}
