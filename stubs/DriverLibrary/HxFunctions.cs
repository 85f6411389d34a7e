// Stand-in for the maker's DriverLibrary.HxFunctions: small checks on components.
namespace DriverLibrary
{
    public static partial class HxFunctions
    {
        public static bool AxisComponentIsconnected(ComponentBase component) => component != null && component.Connected;
    }
}
