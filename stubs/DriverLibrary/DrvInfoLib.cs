// Stand-in for the maker's DrvInfoLib: the categories of driver information.
namespace DriverLibrary
{
    public static partial class DrvInfoLib
    {
        public enum DriverInfoCategory { AxisSet }
    }
}
