// Stand-in for the maker's DriverManager.SupportsComp: whether the support board is usable, and the
// FFU addressed by its device name (config FFUDeviceName) instead of its number.
namespace DriverManager
{
    public partial class SupportsComp
    {
        public bool Enabled => Connected;
        public string FFUDeviceName { get; set; } = "FFU_DEVICE";
        public bool SetFFUSpeed(string name, int speed) => name == FFUDeviceName && SetFFUSpeed(1, speed);
    }
}
