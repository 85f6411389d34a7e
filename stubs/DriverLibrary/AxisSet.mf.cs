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
        // Tip unloading: the arm's X/Y/Z (negative side), the other Z (positive side) and the tip's Z axis.
        [JsonIgnore] public string XNegtive => RoleAxis("XNegtive");
        [JsonIgnore] public string YNegtive => RoleAxis("YNegtive");
        [JsonIgnore] public string ZNegtive => RoleAxis("ZNegtive");
        [JsonIgnore] public string ZPositive => RoleAxis("ZPositive");
        [JsonIgnore] public string ZTip => RoleAxis("ZTip");

        // Mix: the pipetting pump (tip channel) and the slider (X travel of the mixing arm).
        [JsonIgnore] public string DigitalPumpAxis => RoleAxis("DigitalPump");
        [JsonIgnore] public string SliderAxis => RoleAxis("Slider");

        private bool MoveMember(string name, float position) => GetAxis(name)?.MoveTo(position) ?? false;
        public bool Z_MTo(float position, int speed, bool wait, int timeout) => MoveMember(ZNegtive, position);
        public bool ZP_MTo(float position, int speed, bool wait, int timeout) => MoveMember(ZPositive, position);
        public bool ZT_MTo(float position, int speed, bool wait, int timeout) => MoveMember(ZTip, position);
        public bool Z_MRelTo(string name, float distance, int speed, bool wait) => GetAxis(name) is HXAxis a && a.MoveTo(a.Position + distance);
        public bool XYZ_MTo(string x, string y, string z, float px, float py, float pz, int speed, bool wait)
            => MoveMember(x, px) && MoveMember(y, py) && MoveMember(z, pz);
        /// <summary>The tip axis searches down onto the stripper and the channel's tip comes off.</summary>
        public bool UnloadTipZ_Search(DriverManager.TipsComp tips, string zTip)
            => tips != null && tips.Connected && tips.GetTip(zTip) != null && tips.DropTip(new[] { zTip });
    }
}
