namespace DriverLib.Engine
{
    // Settings the Lite200 machine's dispense (MachineLite200.Dispense) reads from this parameter.
    public partial class DispenseMParam
    {
        public int ActionId { get; set; }
        /// <summary>Z level the aspirate stroke of a mix starts from: 1 liquid surface, 2 well bottom.</summary>
        public int AspMoveLevel { get; set; }
        public float AspMoveDist { get; set; }
        public int DispMoveLevel { get; set; }
        public float DispMoveDist { get; set; }
        public int[] AspMoveLevels { get; set; } = new int[0];
        public float[] AspMoveDists { get; set; } = new float[0];
        public int[] DispMoveLevels { get; set; } = new int[0];
        public float[] DispMoveDists { get; set; } = new float[0];
        public float AspLldDepth { get; set; }
        public float[] AspLldDepths { get; set; } = new float[0];
        public float DispLldDepth { get; set; }
        public float[] DispLldDepths { get; set; } = new float[0];
        public float CommonAspStepWithoutAirDepth { get; set; } = 1;
        public float ComplexAspStepWithoutAirDepth { get; set; } = 1;
        public float LldAspratePosMaxOffSetZ { get; set; } = 1;
        public float SXEndZAxisPos { get; set; }
        public float MixDepositVol { get; set; }
        public bool IsEnableFirstContainer { get; set; }
        public float FirstContainerOffsetVol { get; set; }
        public bool IsEnableSecondContainer { get; set; }
        public float SecondContainerOffsetVol { get; set; }
        public bool IsMixSwing { get; set; }
        public int SwingPosCount { get; set; }
        public float[] AspSwingXPercents { get; set; } = new float[0];
        public float[] AspSwingYPercents { get; set; } = new float[0];
        public float[] DispSwingXPercents { get; set; } = new float[0];
        public float[] DispSwingYPercents { get; set; } = new float[0];
        public bool IsPickUpPressureTest { get; set; }
        public float PickUpPressureTestLeakVol { get; set; }
        public int PickUpPressureTestPrepareDelay { get; set; }
        public int PickUpPressureTestDelay { get; set; }
        public bool IsProcessRowCol { get; set; }
        /// <summary>Skips the out-of-range (kongfu) check of the tip volume.</summary>
        public bool IsDisableOutofKongfu { get; set; }
    }
}
