// Stand-in for the maker's DriverLibrary.HXDistaneMeasure: a distance sensor with its configured offsets.
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace DriverLibrary
{
    public partial class HXDistaneMeasure
    {
        public string Name { get; set; }
        public float ChannelPosOffsetX { get; set; }
        public float ChannelPosOffsetY { get; set; }
        public float ChannelPosOffsetZ { get; set; }
        public int DelayTimeToMeasureAfterMove { get; set; }
        public float HeightTolerance { get; set; }
        public float MaxDistanceInPlate { get; set; }
        public float MaxDistanceInVision { get; set; }
    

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
    

        public float NextPointXClearance { get; set; }
        public float NextPointYClearance { get; set; }
        public int SleepTime { get; set; }
        public float MaxDeviationDis { get; set; }
        public float DistanceMeasureWidth { get; set; }
        public float DistancSensorLocationX { get; set; }
        public float DistancSensorLocationY { get; set; }
        /// <summary>The sensor's reading: its configured distance to the deck surface beneath it.</summary>
        public double DistanceOutput { get; set; }
    

        public float OriginOffset { get; set; }
        public float Range { get; set; }
        public float SafeRange { get; set; }
        public float Y { get; set; }
        public float Tolerance { get; set; }
        public float ZAxisOffset { get; set; }
        public float MeasurePosOffsetX { get; set; }
        public float MeasurePosOffsetY { get; set; }
        public float SensorStabilizationTime { get; set; }
        public float AllowMeasurementDifferenceMax { get; set; }
        public float AllowMaximumMeasureInterval { get; set; }
        public string XAxisName { get; set; }
        public string YAxisName { get; set; }
        public string ZAxisName { get; set; }
        /// <summary>Distance to the deck floor with the sensor's Z axis at 0.</summary>
        public float MountHeight { get; set; }
        /// <summary>Objects on the deck: XMin, XMax, YMin, YMax, Top (height above the floor).</summary>
        public List<float[]> Objects { get; set; } = new List<float[]>();

        /// <summary>Mounting height less Z travel less the top of the object under the sensor.</summary>
        public float Read(float x, float y, float z)
        {
            float top = Objects.Where(o => x >= o[0] && x <= o[1] && y >= o[2] && y <= o[3]).Select(o => o[4]).DefaultIfEmpty(0f).Max();
            return MountHeight - z - top;
        }
    
    

        [Newtonsoft.Json.JsonIgnore] public float X_Offset => OffsetX;
        [Newtonsoft.Json.JsonIgnore] public float Y_Offset => OffsetY;
        /// <summary>Largest spread (max - min) of readings a measurement accepts.</summary>
        [Newtonsoft.Json.JsonIgnore] public float DistanceDifference => MaxFlatness;
        /// <summary>The reading at the sensor's axes: on the motion card, else among the sensor component's own axes.</summary>
        public float ReadDistance()
        {
            var axes = DriverManager.AxesComp.CurrentInstance;
            float Pos(string name) => name == null ? 0f : (axes?[name] ?? DriverManager.DistaneMeasuresComp.CurrentInstance?.FindAxis(name))?.Position ?? 0f;
            return Read(Pos(XAxisName), Pos(YAxisName), Pos(ZAxisName));
        }
    

        public float ZeroDistance { get; set; }
        /// <summary>The sensor's own length below its mount (mm).</summary>
        public float Length { get; set; }
        [Newtonsoft.Json.JsonIgnore] public float Delta => ZeroDistance;
        public float GetOffsetX() => ChannelPosOffsetX;
        public float GetOffsetY() => ChannelPosOffsetY;
    
    

        public float SizeX { get; set; }
        public float SizeY { get; set; }
        public float DistanceTS { get; set; }
    

        /// <summary>Largest reading accepted when no rack is on the deck (config).</summary>
        public float MaxDistanceNoRack { get; set; }
        [JsonIgnore] public HXDistaneMeasure Sensor => this;
        /// <summary>Each GetDistance computes a fresh reading from the axes, so no old result is kept to clear.</summary>
        public void ResetResult() { }
    

        [Newtonsoft.Json.JsonIgnore] public float Offset => OffsetZ;
        [Newtonsoft.Json.JsonIgnore] public float DistanceX => OffsetX;
        [Newtonsoft.Json.JsonIgnore] public float DistanceY => OffsetY;
        public int MeasureDelay { get; set; }
        /// <summary>Largest spread (max - min) of one measurement, and largest reading on a plate.</summary>
        public float MaxVar { get; set; }
        public float PlateRange { get; set; }
        [Newtonsoft.Json.JsonIgnore] public float distance => OffsetZ;
        /// <summary>Z offset of the sensor's objective from the channel (config).</summary>
        public float ObjectiveOffsetsZ { get; set; }
    
    }

    // The Lite200 machine's distance sensor settings, read from config with the sensor.

}

namespace DriverLibrary
{
    public partial class HXDistaneMeasure
    {
        /// <summary>The reading at the axes' current positions.</summary>
        public double GetDistance() => ReadDistance();
    }
}

namespace DriverLibrary
{
    public partial class HXDistaneMeasure
    {
        /// <summary>Offset of the calibrating tip from the sensor's reading (config).</summary>
        public float DistanceOffset { get; set; }
    }
}

namespace DriverLibrary
{
    // X5 Coating (config): the camera's Z offset and the size of the area it sees.
    public partial class HXDistaneMeasure
    {
        public float Zoffset { get; set; }
        public float AreaLenth { get; set; }
        public float AreaWidth { get; set; }
    }
}
