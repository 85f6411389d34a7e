namespace DriverLib.Engine
{
    /// <summary>Small number helpers of the machine jobs.</summary>
    public static class UtilityHelper
    {
        /// <summary>The last decimal digit of an id (23 gives 3): the channel an axis or tip id names.</summary>
        public static int UnitDigit(int value) => System.Math.Abs(value % 10);
    }
}
