namespace DriverLib.Engine
{
    /// <summary>The continuation (offset) range of a dispense.</summary>
    public static class DispensePosBase
    {
        /// <summary>No offset range is set (both offsets zero).</summary>
        public static bool IsNoDispenseRange(DispenseMParam param) => param.xAxisKnockOffsetVal == 0 && param.yAxisKnockOffsetVal == 0;
    }
}
