// Stand-in for the maker's DriverLibrary.AxisSet: the MITAFEN dispenser's axes (roles MZ = pump
// channel, M1 = the second pump's lift; MZs lists the pump channels).
using Newtonsoft.Json;

namespace DriverLibrary
{
    public partial class AxisSet
    {
        [JsonIgnore] public string MZ => RoleAxis("MZ");
        [JsonIgnore] public string M1 => RoleAxis("M1");
        [JsonIgnore] public string[] MZs => new[] { RoleAxis("MZs") ?? MZ };
    }
}
