// Stand-in for the maker's DriverLibrary.AxisSet: the MITAFEN Aspirate/Dispense axis names (by role,
// from Roles in config/<ModelType>/Components*.json).
using System.Linq;
using Newtonsoft.Json;

namespace DriverLibrary
{
    public partial class AxisSet
    {
        /// <summary>The electromagnetic ring axes (roles Ring1, Ring2, ...).</summary>
        [JsonIgnore] public string[] RingNames => new[] { "Ring1", "Ring2" }.Select(RoleAxis).Where(n => n != null).ToArray();
        [JsonIgnore] public string UpDownName => RoleAxis("UpDown");
        /// <summary>The channels that search the liquid-liquid interface: the arm's tips.</summary>
        [JsonIgnore] public string[] LLITipNames => Tips;
    }
}
