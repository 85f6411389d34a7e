// Stand-in for the maker's DriverLibrary.Tool: JSON text of an object.
namespace DriverLibrary
{
    public static partial class Tool
    {
        public static string ToJson(object value) => Newtonsoft.Json.JsonConvert.SerializeObject(value);
    }
}
