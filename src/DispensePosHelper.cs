namespace DriverLib.Engine
{
    /// <summary>Offsets and safe heights of a dispense's continuation point.</summary>
    public static class DispensePosHelper
    {
        public static float GetXOffSet(DispenseMParam param) => param.xAxisKnockOffsetVal;
        public static float GetYOffSet(DispenseMParam param) => param.yAxisKnockOffsetVal;
        /// <summary>The safe Z (base height).</summary>
        public static float GetZSetSafe(DispenseMParam param) => param.basezAxisVal;
        /// <summary>The lift added to the safe Z when the dispense jumps.</summary>
        public static float GetZSetJumpSafe(DispenseMParam param) => param.knockWellzAxisVal;
    }
}
