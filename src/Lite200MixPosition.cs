namespace DriverLib.Engine
{
    /// <summary>
    /// Where and how the Lite200 machine mixes in one container (MixMParam.MixPos): the container
    /// centre and safe height, the ring of points around it (percent of the radius) and, per
    /// point, the aspirate/dispense reference levels, heights and liquid-detect thresholds.
    /// </summary>
    public class Lite200MixPosition
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }
        /// <summary>Diameter of the ring the points lie on.</summary>
        public float CircleR { get; set; }
        public int CirclePointNum { get; set; }
        public float[] CirclePointSet { get; set; } = new float[0];
        public float[] CircleHeight { get; set; } = new float[0];
        public float[] DspCirclePointSet { get; set; } = new float[0];
        public float[] DspCircleHeight { get; set; } = new float[0];
        public int[] StartAspPosFlag { get; set; } = new int[0];
        public float[] StartAspHeight { get; set; } = new float[0];
        public int[] EndDspPosFlag { get; set; } = new int[0];
        public float[] EndDspHeight { get; set; } = new float[0];
        public float[] MixLiquidTH { get; set; } = new float[0];
        public float[] DspLiquidTH { get; set; } = new float[0];
    }
}
