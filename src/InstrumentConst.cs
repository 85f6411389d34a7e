namespace DriverLib.Engine
{
    /// <summary>Fixed sizes of the instrument.</summary>
    public static class InstrumentConst
    {
        /// <summary>Positions on a tip board; a tip position outside 1..TipsBoardCap is refused.</summary>
        public const int TipsBoardCap = 96;
    }
}
