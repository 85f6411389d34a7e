// Stand-in for the maker's DriverManager.DOMap: names of the digital outputs/inputs (the IO names in config).
namespace DriverManager
{
    public static partial class DOMap
    {
        public const string FFU = "FFU";
        public const string FFUAlarm = "FFUAlarm";
        public const string Floodlight = "Floodlight";
        public const string SterilizingLamp = "SterilizingLamp";
        public const string SterilizingLamp2 = "SterilizingLamp2";
    }
}
