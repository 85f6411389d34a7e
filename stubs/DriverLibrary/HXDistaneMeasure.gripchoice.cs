// Stand-in for the maker's DriverLibrary.HXDistaneMeasure: the mounting offsets, limits and measuring
// pattern the base machine's Choice, Coating and DistanceMeasure jobs read, from config/<ModelType>/.
using Newtonsoft.Json;

namespace DriverLibrary
{
    public partial class HXDistaneMeasure
    {
        public string Id { get; set; }
        public float LaserToTipOffset { get; set; }
        public float OffsetX { get; set; }
        public float OffsetY { get; set; }
        public float OffsetZ { get; set; }
        [JsonIgnore] public float Offset_X => OffsetX;
        [JsonIgnore] public float Offset_Y => OffsetY;
        [JsonIgnore] public float XOffset => OffsetX;
        [JsonIgnore] public float YOffset => OffsetY;
        [JsonIgnore] public float DeltaX => OffsetX;
        [JsonIgnore] public float DeltaY => OffsetY;
        [JsonIgnore] public Point3D Model => new Point3D(OffsetX, OffsetY, OffsetZ);
        public float MaxRange { get; set; }
        [JsonIgnore] public float MaxDistance => MaxRange;
        [JsonIgnore] public float Max_Distance => MaxRange;
        [JsonIgnore] public float Max_Height => MaxRange;
        [JsonIgnore] public float RangeDistance => MaxRange;
        [JsonIgnore] public float TestCenterZ => MaxRange;
        public float MaxFlatness { get; set; }
        [JsonIgnore] public float Max_Polar => MaxFlatness;
        [JsonIgnore] public float MaxFlatnessDeviation => MaxFlatness;
        [JsonIgnore] public float AllowableError => MaxFlatness;
        [JsonIgnore] public float DeadzoneDistance => MaxFlatness;
        public float ReferenceDistance { get; set; }
        [JsonIgnore] public float ADDITEMTRACK => ReferenceDistance;
        [JsonIgnore] public float Distance => ReferenceDistance;
        [JsonIgnore] public float DetectDistanceOffset => ReferenceDistance;
        [JsonIgnore] public float HoraceShortRangeLS => ReferenceDistance;
        [JsonIgnore] public float ReducedHeightOfTheTipRelativeToTheMeasuringPoint => ReferenceDistance;
        [JsonIgnore] public float SizeZ => ReferenceDistance;
        public int DelayTime { get; set; }
        public int MeasurePointType { get; set; }
        public int MeasurePointCount { get; set; }
        public int MeasureStepX { get; set; }
        public float MeasureStepY { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public float Spacing { get; set; }
        public int mode { get; set; }
    }
}
