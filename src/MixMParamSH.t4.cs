// Values the T400 machine (MachineT400) reads from this parameter.
namespace DriverLib.Engine
{
    public partial class MixMParamSH
    {
        public int LLDZPos { get; set; }
        public float LldOffsetX { get; set; }
        public float absoluteVolume { get; set; }
        public int architecture { get; set; }
        public int arm { get; set; }
        public float aspiratespeed { get; set; }
        public float bottomhigh { get; set; }
        public int cycle { get; set; }
        public int demove { get; set; }
        public int[] desenable { get; set; }
        public float desx { get; set; }
        public float desz { get; set; }
        public float[] deszpos { get; set; }
        public bool detection { get; set; }
        public float dispensespeed { get; set; }
        public float followspeed { get; set; }
        public bool liquidfollow { get; set; }
        public float liquidhigh { get; set; }
        public float mixhigh { get; set; }
        public float[] mixvol { get; set; }
        public int search_number { get; set; }
        public bool searchenable { get; set; }
        public float srate { get; set; }
        public float srcx { get; set; }
        public float srcy { get; set; }
        public float stipzpos { get; set; }
        public int stop { get; set; }
        public float tip_calibration { get; set; }
        public float upspeed { get; set; }
        public float xoffset { get; set; }
        public float yoffset { get; set; }
        public float[] zpos { get; set; }
    }
}
