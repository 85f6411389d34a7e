// Stand-in for the maker's DriverLibrary.Extend helpers: Extend.JSON.Serialize writes an object as JSON.
using Newtonsoft.Json;

namespace DriverLibrary
{
    public static partial class Extend
    {
        public static class JSON
        {
            public static string Serialize(object value) => JsonConvert.SerializeObject(value);
        }
    }
}
