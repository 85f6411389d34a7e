
/*
 * Holds the coating parameters the WH coating routines read, serialized with Newtonsoft.Json,
 * together with a read-only startPoint built from stored fields. The plain auto-properties travel
 * in the JSON, while the JsonIgnore members read and write backing fields under a second name.
 * startPoint creates a new Point3D on every read from xAxisVal, yAxisVal and the first element of
 * zAxisVal, and uses 0 for Z when that array is null or empty; for example, zAxisVal {12.5, 13}
 * gives a Z of 12.5.
 */
using DriverLibrary;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public partial class CoatingMParamWH
    {
        /// <summary>
        /// CoatingSpeed and zSpeedVal both read and write coatingSpeed, so one assignment changes
        /// both; RunSpeed, StartSpeed and MaxSpeed are separate stores.
        /// </summary>
        [JsonIgnore] public float CoatingSpeed { get => coatingSpeed; set => coatingSpeed = value; }
        public float SafeHeight { get; set; }
        // MachineBase.CoatingOldWH.cs
        public int tipsNum { get; set; }
        public int[] tipsCol { get; set; }
        public float topOfCrops { get; set; }
        public float interval { get; set; }
        public float mediumThickness { get; set; }
        public int prodId { get; set; }
        public bool isCorrectionCD { get; set; }
        public string tprobX { get; set; }
        public bool isSlidePlateDistance { get; set; }
        public float prodX { get; set; }
        public float prodY { get; set; }
        public float[] tipsZ { get; set; }
        public float prodTprobZ { get; set; }
        public float xAxisDeltaDistance { get; set; }
        public float yAxisDeltaDistance { get; set; }
        public float TipSpeed { get; set; }
        // MachineBase.CoatingWH.cs
        public int TaskId { get; set; }
        public int GluingWayType { get; set; }
        public int[] ArmIds { get; set; }
        public float StartPoint { get; set; }
        public float EndPoint { get; set; }
        public float MaxPoint { get; set; }
        public float CoatingThickness { get; set; }
        public float StartRadius { get; set; }
        public float StartHeight { get; set; }
        public float[] CoatingHeights { get; set; }
        public bool IsCalibrationEnabled { get; set; }
        public string RecipeName { get; set; }
        public string CalibrationPoint { get; set; }
        public int TipUpDownTimes { get; set; }
        public float UpDownDistance { get; set; }
        public float ValveActionSpeed { get; set; }
        // MachineBase.CoatingOld2WH.cs
        public int[] Tips { get; set; }
        public float RunSpeed { get; set; }
        public float StartSpeed { get; set; }
        public float MaxSpeed { get; set; }
        public float CoatingHeight { get; set; }
        public string CulturePosition { get; set; }
        public float PositionX { get; set; }
        public float PositionY { get; set; }
        public float[] TipHeights { get; set; }
        public bool NeedMeasure { get; set; }
        public bool Remeasure { get; set; }
        public string CultureKey { get; set; }
    

        /// <summary>The first channel's position: X, Y and the first Z.</summary>
        [JsonIgnore] public Point3D startPoint => new Point3D(xAxisVal, yAxisVal, zAxisVal != null && zAxisVal.Length > 0 ? zAxisVal[0] : 0f);
        /// <summary>
        /// Despite its field-like name, yChannelGapVal is a property over yLengthOfGap, and a value
        /// set here is not written to the JSON under this name.
        /// </summary>
        [JsonIgnore] public float yChannelGapVal { get => yLengthOfGap; set => yLengthOfGap = value; }
        [JsonIgnore] public float zSpeedVal { get => coatingSpeed; set => coatingSpeed = value; }
    
    }

    // Members the base Coating(CoatingMParamWH) versions read (MachineBase.12/.13.cs, MachineBase.CoatingOld2WH.cs).

    // Second names that MachineBase.Coatingup reads; each one reads and writes the property of the
    // first name, so there is one store per value.
}
