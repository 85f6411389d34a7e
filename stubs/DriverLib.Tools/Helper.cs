// Stand-in for the maker's DriverLib.Tools.Helper: JSON helper extensions and result text lookup.
namespace DriverLib.Tools
{
    public static partial class Helper
    {
        public static string ToJson(this object value) => Newtonsoft.Json.JsonConvert.SerializeObject(value);
        /// <summary>Result text lookup: returns the key it is given.</summary>
        public static string GetHxResultString(string key) => key;
    }
}
