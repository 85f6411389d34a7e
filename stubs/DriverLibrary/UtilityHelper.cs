// Stand-in for the maker's DriverLibrary.UtilityHelper number helpers.
namespace DriverLibrary
{
    public static partial class UtilityHelper
    {
        /// <summary>The last decimal digit, e.g. 12 gives 2.</summary>
        public static int UnitDigit(int value) => System.Math.Abs(value) % 10;
    }
}
