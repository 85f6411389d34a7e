using Newtonsoft.Json;

namespace DriverLib.Engine
{
    /// <summary>Text form of a job result for the job logs.</summary>
    public static class HxResultExtensions
    {
        public static string ToStringEx(this HxResult result) => JsonConvert.SerializeObject(result);
        public static string LogInfor(this HxResult result) => JsonConvert.SerializeObject(result);
    }
}
