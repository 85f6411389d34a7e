namespace DriverLib.Engine
{
    /// <summary>
    /// One channel group of a NucleicAcid_2 tip load: the group's Y and Z axes and the gripper that
    /// holds its tips.
    /// </summary>
    public class TipsComponent
    {
        public string TipGroupYName { get; set; }
        public string TipGroupZName { get; set; }
        public string TipRGripperName { get; set; }
    }
}
