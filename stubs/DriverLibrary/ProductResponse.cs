// Stand-in for the maker's DriverLibrary.ProductResponse: the product log the T200 jobs write to.
using System.Collections.Generic;

namespace DriverLibrary
{
    public static partial class ProductResponse
    {
        public static List<string> Lines { get; } = new List<string>();
        public static void LogHandler(LogLevel level, string message, params object[] values) =>
            Lines.Add($"[{level}] {message} {string.Join(" ", values ?? new object[0])}");
    }
}
