// Stand-in for the maker's GlobalAxisName: the key of a device's default axis set in its machine adapter.
namespace DriverLibrary
{
    public static partial class GlobalAxisName
    {
        public const string DefaultAxisSet = "DefaultAxisSet";
    }
}
