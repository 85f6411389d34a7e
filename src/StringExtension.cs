using System.Collections;
using System.Linq;

namespace DriverLib.Engine
{
    /// <summary>Builds the log and result texts of the ADP moves.</summary>
    public static class StringExtension
    {
        /// <summary>Joins the parts into one text; a list (such as the channel ids) is written comma-separated.</summary>
        public static string ConcatStr(params object[] parts)
            => string.Concat(parts.Select(p => p is IEnumerable list && !(p is string) ? string.Join(",", list.Cast<object>()) : p?.ToString()));
    }
}
