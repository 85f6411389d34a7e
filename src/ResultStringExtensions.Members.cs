using Newtonsoft.Json;

namespace DriverLib.Engine
{
    /// <summary>Text of a job result or parameter object for the Elisa job logs.</summary>
    public static class ResultStringExtensions
    {
        public static string ResultToString(this object value) => JsonConvert.SerializeObject(value);
    }
}
