// Stand-in for the maker's DriverLibrary.OutConfig: names of the motion card's outputs (the IO names in config).
namespace DriverLibrary
{
    public static partial class OutConfig
    {
        public const string FFUOut = "FFU";
        public const string LightOut = "Floodlight";
    }
}
