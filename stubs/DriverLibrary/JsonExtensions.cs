// Stand-in for the maker's JSON helper extensions (DriverLibrary).
using Newtonsoft.Json;

namespace DriverLibrary
{
    public static partial class JsonExtensions
    {
        public static string ToJsonString(this object value) => JsonConvert.SerializeObject(value);
        public static string JsonString(this object value) => JsonConvert.SerializeObject(value);
    }
}
