// Stand-in for the maker's JSON helper DriverLibrary.JsonUtility (Newtonsoft underneath).
namespace DriverLibrary
{
    public static class JsonUtility
    {
        public static string JsonSerializeObject(object value) => Newtonsoft.Json.JsonConvert.SerializeObject(value);
    }
}
