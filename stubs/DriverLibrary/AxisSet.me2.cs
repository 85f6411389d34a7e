// Stand-in piece for DriverLibrary.AxisSet (Elisa LoadTip): the arm's tip Z axes and the tip-loading units' names, from
// Components.json (Roles "TipDisk", "TipHand", "RotaryValve", "TipDiskGripper", "AsepricOpen").
using Newtonsoft.Json;
namespace DriverLibrary
{
    public partial class AxisSet
    {
        [JsonIgnore] public string[] Zs => Tips;
        [JsonIgnore] public string TipDiskName => Roles != null && Roles.TryGetValue("TipDisk", out var n) ? n : null;
        [JsonIgnore] public string TipHandName => Roles != null && Roles.TryGetValue("TipHand", out var n) ? n : null;
        [JsonIgnore] public string RotaryTipDiskValveGripperName => Roles != null && Roles.TryGetValue("RotaryValve", out var n) ? n : null;
        [JsonIgnore] public string TipDiskGripperName => Roles != null && Roles.TryGetValue("TipDiskGripper", out var n) ? n : null;
        [JsonIgnore] public string AsepricOpenGripperName => Roles != null && Roles.TryGetValue("AsepricOpen", out var n) ? n : null;
    }
}
