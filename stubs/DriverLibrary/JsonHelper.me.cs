// Stand-in piece for DriverLibrary.JsonHelper (Elisa): object to JSON text.
namespace DriverLibrary
{
    public static partial class JsonHelper
    {
        public static string ConvertObj2Json(object value) => ToJson(value);
    }
}
