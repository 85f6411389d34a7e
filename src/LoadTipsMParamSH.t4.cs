// Values the T400 machine (MachineT400) reads from this parameter.
namespace DriverLib.Engine
{
    public partial class LoadTipsMParamSH
    {
        public int ArmID { get; set; }
        public float[] HeadZHeights { get; set; }
        public int[] HolderIDs { get; set; }
        public int[][] HolderIds_Info { get; set; }
        public float NewTipsOffset { get; set; }
        public float[] NewTipsOffsetY { get; set; }
        public float SeparationDistance { get; set; }
        public int WorkingMode { get; set; }
        public float XAngle { get; set; }
        public float ZSpace { get; set; }
    }
}
