using Newtonsoft.Json;

namespace DriverLib.Engine
{
    /// <summary>A job result written as JSON, as the NucleicAcid_2 logs write it.</summary>
    public static class HxResultJsonExtensions
    {
        public static string ToJson(this HxResult result) => JsonConvert.SerializeObject(result);
    }
}
