using Newtonsoft.Json;

namespace DriverLib.Engine
{
    /// <summary>Writes a job's result as JSON for the log.</summary>
    internal static class ResultJsonSerializer
    {
        public static string Serialize(object value) => JsonConvert.SerializeObject(value);
    }
}
