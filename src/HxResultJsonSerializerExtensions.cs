using Newtonsoft.Json;

namespace DriverLib.Engine
{
    /// <summary>A job result written as JSON, as the X5 Mix log writes it.</summary>
    public static class HxResultJsonSerializerExtensions
    {
        public static string JsonSerializer(this HxResult result) => JsonConvert.SerializeObject(result);
    }
}
