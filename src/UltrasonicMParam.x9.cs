// Names the X9 machine's DistanceMeasure (MachineX9_DistanceMeasure_1.cs) reads: each is one of the
// parameter's own values under the name this job uses (the grid values sit in the slots the base
// DistanceMeasure hands to GetMeasurePoint).
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class UltrasonicMParam
    {
        /// <summary>Plate (tray) type: the key the readings are stored under.</summary>
        [JsonIgnore] public string TrayType { get => latticeName; set => latticeName = value; }
        /// <summary>1: measure the listed points; otherwise a grid over the plate.</summary>
        [JsonIgnore] public int culture { get => ultrasonicObjectType; set => ultrasonicObjectType = value; }
        [JsonIgnore] public float PosX { get => objectCenterXVal; set => objectCenterXVal = value; }
        [JsonIgnore] public float PosY { get => objectCenterYVal; set => objectCenterYVal = value; }
        [JsonIgnore] public float[] WidthRows { get => objectDividePointXVal; set => objectDividePointXVal = value; }
        [JsonIgnore] public float[] LengthCouloms { get => objectDividePointYVal; set => objectDividePointYVal = value; }
        [JsonIgnore] public float Rows { get => BL; set => BL = value; }
        [JsonIgnore] public float Columns { get => BW; set => BW = value; }
        [JsonIgnore] public float RowSpace { get => EL; set => EL = value; }
        [JsonIgnore] public float ColumnSpace { get => EW; set => EW = value; }
        [JsonIgnore] public float RowMargin { get => WL; set => WL = value; }
        [JsonIgnore] public float ColumnMargin { get => WW; set => WW = value; }
    }
}
