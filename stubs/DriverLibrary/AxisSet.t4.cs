// Stand-in for the maker's DriverLibrary.AxisSet: the names the T400 machine (MachineT400) reads.
// Second names read the existing store; role names come from the arm's "Roles" in config.
using System.Linq;
using Newtonsoft.Json;

namespace DriverLibrary
{
    public partial class AxisSet
    {
        /// <summary>The channels' Y axes, in channel order (TipYAxisNames in config).</summary>
        [JsonIgnore] public string[] TipsY { get => TipYAxisNames; set => TipYAxisNames = value; }
        [JsonIgnore] public string[] TipYNames => TipsY;
        [JsonIgnore] public string[] TipsZ => Tips;
        [JsonIgnore] public string[] TipZNames => Tips;
        [JsonIgnore] public string[] TipZAxesNames => Tips;
        [JsonIgnore] public string[] ZAxesNames => new[] { Z };
        [JsonIgnore] public string[] AxisNames => TipsY;
        [JsonIgnore] public string[] GripperNames => new[] { Gripper };
        [JsonIgnore] public string JawAxisName => GripperAxisName;
        [JsonIgnore] public string AxisUName => RoleAxis("U");
        [JsonIgnore] public string CameraX => RoleAxis("CameraX");
        [JsonIgnore] public string GripperArmAxisName => RoleAxis("GripperArm");
        [JsonIgnore] public string GripperClawAxisName => RoleAxis("GripperClaw");
        [JsonIgnore] public string GripperX => RoleAxis("GripperX");
        [JsonIgnore] public string HeadZAxisName => RoleAxis("HeadZ");
        [JsonIgnore] public string NeedleTipName => RoleAxis("NeedleTip");
        [JsonIgnore] public string TipBoxX => RoleAxis("TipBoxX");
    }
}
