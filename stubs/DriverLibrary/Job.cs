// Stand-in for the maker's DriverLibrary.Job helper: Serialize writes an object as JSON.
namespace DriverLibrary
{
    public static partial class Job
    {
        public static string Serialize(object value) => Newtonsoft.Json.JsonConvert.SerializeObject(value);
    }
}
