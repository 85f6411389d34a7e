// Stand-in for the maker's DriverLibrary.StringHelper: string formatting.
namespace DriverLibrary
{
    public static partial class StringHelper
    {
        public static string FormatString(string format, params object[] args) => string.Format(format, args);
    }
}
