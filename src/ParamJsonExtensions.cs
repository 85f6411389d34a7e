using Newtonsoft.Json;

namespace DriverLib.Engine
{
    /// <summary>JSON text of a job's parameter or result, for the Lite200 machine's log lines.</summary>
    public static class ParamJsonExtensions
    {
        public static string ToJson(this object value) => JsonConvert.SerializeObject(value);
        public static string ToJoinString(this string[] values) => values == null ? "" : string.Join(",", values);
    }
}
