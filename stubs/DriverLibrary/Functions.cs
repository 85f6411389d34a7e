// Stand-in for the maker's DriverLibrary.Functions helpers: ToJSON writes an object as JSON.
using Newtonsoft.Json;

namespace DriverLibrary
{
    public static partial class Functions
    {
        public static string ToJSON(object value) => JsonConvert.SerializeObject(value);
    }
}
