// Stand-in for the maker's string conversion helpers.
using System.Globalization;

namespace DriverLibrary
{
    public static partial class StringConvertExtensions
    {
        public static double ToDouble(this string text) => double.Parse(text, CultureInfo.CurrentCulture);
    }
}
