// Stand-in for the maker's DriverLibrary.AxisSet: the axis names the MITAFEN arms use (by role, from
// Roles in config/<ModelType>/Components.json).
using Newtonsoft.Json;

namespace DriverLibrary
{
    public partial class AxisSet
    {
        [JsonIgnore] public string Manipulator => RoleAxis("Manipulator");
        [JsonIgnore] public string GripperGrip => RoleAxis("GripperGrip");
        [JsonIgnore] public string AxisAddLiquidChannelP => RoleAxis("AddLiquidChannelP");
        [JsonIgnore] public string AxisShaker => RoleAxis("Shaker");
        [JsonIgnore] public string SAxis => S;
        [JsonIgnore] public string DAxis => RoleAxis("D");
        // Tip loading: arm travel (ArmID), clamp travel (PullupClamp), press axis (Pitch), tip channel
        // (Yaw), tip axis (PickupYaw) and the pull-up/down axis (PullupDown1).
        [JsonIgnore] public string ArmID => RoleAxis("ArmID");
        [JsonIgnore] public string PullupClamp => RoleAxis("PullupClamp");
        [JsonIgnore] public string Pitch => RoleAxis("Pitch");
        [JsonIgnore] public string Yaw => RoleAxis("Yaw");
        [JsonIgnore] public string PickupYaw => RoleAxis("PickupYaw");
        [JsonIgnore] public string PullupDown1 => RoleAxis("PullupDown1");
    }
}
