// Stand-in for the language helper library Bing.Datas.LanguageHelper: a text gives back its key, as the
// message tables do.
namespace Bing.Datas
{
    public static partial class LanguageHelper
    {
        public static string GetText(string key, System.Resources.ResourceManager resources) => key;
    }
}
