namespace DriverLib.Engine
{
    // Settings the Lite200 machine (MachineLite200) reads from this parameter. A second name of a
    // value that already has a store reads and writes that store.
    public partial class CoatingMParam
    {
        public int CoatingSpeed { get; set; }
        public int LBXVal { get; set; }
        public float LongDistance { get; set; }
        public float LongDistance2 { get; set; }
        public int Offset { get; set; }
        public float StartXVal { get; set; }
        public float StartYVal { get; set; }
        public bool SupportHoleCorrected { get; set; }
        public int TipDistance { get; set; }
        public int UBXVal { get; set; }
        public float UBYVal { get; set; }
        public float WorkSupportHorSensorOffset { get; set; }
        public string WorkSupportPos { get; set; }
        public float ZOscillationDistance { get; set; }
        public float ZOscillationTime { get; set; }
    }
}
