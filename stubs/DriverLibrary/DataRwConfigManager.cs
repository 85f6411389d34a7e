// Stand-in for the maker's DriverLibrary.DataRwConfigManager: the language lookup gives back its key, as the
// message tables do.
namespace DriverLibrary
{
    public partial class DataRwConfigManager
    {
        public static DataRwConfigManager Config { get; } = new DataRwConfigManager();
        public string GetLanguage(string key) => key;
    }
}
