// Stand-in for the maker's MessageLib: the kinds of driver-to-host messages.
namespace DriverLibrary
{
    public static partial class MessageLib
    {
        public enum MLType { DrvToAppStatus }
    }
}
