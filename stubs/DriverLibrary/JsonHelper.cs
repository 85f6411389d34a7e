// Stand-in for the maker's DriverLibrary.JsonHelper: JSON text of an object.

namespace DriverLibrary
{
    public static partial class JsonHelper
    {
        public static string ToJson(object value) => Newtonsoft.Json.JsonConvert.SerializeObject(value);
    

        public static string ConvertObj2Json(object value) => ToJson(value);
    
    }
}
