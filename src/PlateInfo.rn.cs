namespace DriverLib.Engine
{
    public partial class PlateInfo
    {
        /// <summary>The plate's calibration sensors: the presence sensors of its holders.</summary>
        public string[] CorrectDO { get => HolderNames; set => HolderNames = value; }
        public string[] DIAllCalibration { get => HolderNames; set => HolderNames = value; }
    }
}
