namespace DriverLib.Engine
{
    // Settings the Elisa machine (MachineElisa) reads from this parameter.
    public partial class MixMParamSH
    {
        public float AbsorbPos { get; set; }
        public float AirLiquidConductivityLimit { get; set; }
        public float AspirateZ { get; set; }
        public float AverageSpacing { get; set; }
        public float[] Columns { get; set; }
        public int DispenseMode { get; set; }
        public bool EnablePartialPipetting { get; set; }
        public bool EnableSOPAliquot { get; set; }
        public int ErrorHandlingCount { get; set; }
        public int ErrorHandlingMode { get; set; }
        public float FirstSecondVolume { get; set; }
        public float InitialPosZ { get; set; }
        public bool IsMicroplate { get; set; }
        public int MaxMixVolume { get; set; }
        public int MixDispenseMode { get; set; }
        public float MixFirstSecondVolume { get; set; }
        public float MixingTimes { get; set; }
        public float OtherZParam { get; set; }
        public float PipetteSpeed { get; set; }
        public float RMinimumY { get; set; }
        public float RetractDistance { get; set; }
        public float[] Rows { get; set; }
        public float SafeHeight { get; set; }
        public float TraceFactor { get; set; }
        public float TrackLimit { get; set; }
        public int TrackMode { get; set; }
        public float X_OffSet { get; set; }
        public float Y_OffSet { get; set; }
        public float arm { get; set; }
    }
}
