namespace DriverLib.Engine
{
    public partial class PlateInfo
    {
        /// <summary>The calibrated plate's name and its Z offset (OpenTubeCap takes the offset of the plate of that name).</summary>
        public string PlateName { get; set; }
        public float OffsetZ { get; set; }
        [Newtonsoft.Json.JsonIgnore] public string Name { get => PlateName; set => PlateName = value; }
    }
}
