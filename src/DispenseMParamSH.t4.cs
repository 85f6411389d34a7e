// Values the T400 machine (MachineT400) reads from this parameter.
namespace DriverLib.Engine
{
    public partial class DispenseMParamSH
    {
        public int armID { get; set; }
        public float averageHeight { get; set; }
        public bool blowOut { get; set; }
        public bool checkPressure { get; set; }
        public float detectMaxHeight { get; set; }
        public int detectParam { get; set; }
        public int detectRetryTimes { get; set; }
        public int dispenseState { get; set; }
        public float followDistance { get; set; }
        public float followFactor { get; set; }
        public float[] liquidHeights { get; set; }
        public bool mixAfterDispense { get; set; }
        public int mixAspirateHeightMode { get; set; }
        public float mixAspirateOffset { get; set; }
        public int mixDispenseHeightMode { get; set; }
        public float mixDispenseOffset { get; set; }
        public int mixTimes { get; set; }
        public bool mixWithMove { get; set; }
        public float moveAmplitude { get; set; }
        public bool moveDispense { get; set; }
        public int moveTimes { get; set; }
        public float[] moveXPercents { get; set; }
        public float[] moveYPercents { get; set; }
        public float pressureLimit { get; set; }
        public float stopSpeed { get; set; }
        public float submergeDepth { get; set; }
        public int[] tipAllocation { get; set; }
        public float[] tipSpacings { get; set; }
        public float tipStart_X { get; set; }
        public float tipStart_Y { get; set; }
        public float tipX { get; set; }
        public bool touchOff { get; set; }
        public int touchOffDelay { get; set; }
        public int touchOffDirection { get; set; }
        public float touchOffDistance { get; set; }
        public float touchOffSpeed { get; set; }
        public float travelHeight { get; set; }
        public float[] volumes { get; set; }
        public float zAcceleration { get; set; }
        public float zSpeed { get; set; }
    }
}
