using DriverLibrary;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    // Second names that MachineBase.Coatingup reads; each one reads and writes the property of the
    // first name, so there is one store per value.
    public partial class CoatingMParamWH
    {
        /// <summary>The first channel's position: X, Y and the first Z.</summary>
        [JsonIgnore] public Point3D startPoint => new Point3D(xAxisVal, yAxisVal, zAxisVal != null && zAxisVal.Length > 0 ? zAxisVal[0] : 0f);
        [JsonIgnore] public float yChannelGapVal { get => yLengthOfGap; set => yLengthOfGap = value; }
        [JsonIgnore] public float zSpeedVal { get => coatingSpeed; set => coatingSpeed = value; }
    }
}
