using Newtonsoft.Json;

namespace DriverLib.Engine
{
    /// <summary>Text of any value for a log line (its JSON form).</summary>
    public static class ObjectJsonExtensions
    {
        public static string ToStringEx(this object value) => JsonConvert.SerializeObject(value);
    }
}
