// Stand-in for the maker's DriverLibrary.TypeNameAlias logging helper: the short name a type is logged under.
namespace DriverLibrary
{
    public static partial class TypeNameAlias
    {
        public static string GetAlias(System.Type type) => type.Name;
    }
}
