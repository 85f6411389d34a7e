// Stand-in for the maker's DriverLibrary.AxisSet: the names the base machine's tip and liquid jobs read.
// The channel lists are the arm's Tips; single axes come from the arm's Roles (config/<ModelType>/);
// the gripper is named by its jaw axis (GripperAxisName), which is also how the grippers unit finds it.
// A role the model's config lacks gives null.
using System;
using Newtonsoft.Json;

namespace DriverLibrary
{
    public partial class AxisSet
    {
        /// <summary>Distance between neighbouring channels on Y (config).</summary>
        public float ChannelPitch { get; set; }

        private string RoleAxis(string role) => Roles != null && Roles.TryGetValue(role, out string name) ? name : null;

        [JsonIgnore] public string[] TipNames => Tips;
        [JsonIgnore] public string[] ZAxisNames => Tips;
        [JsonIgnore] public string[] ZNames => Tips;
        [JsonIgnore] public string[] TipAxes => Tips;
        [JsonIgnore] public string[] TipZAxes => Tips;
        [JsonIgnore] public string[] AxisZs => Tips;
        [JsonIgnore] public string[] VisualTipAxes => Tips;
        [JsonIgnore] public string[] _RegularAxes => Tips;
        [JsonIgnore] public string[] Axes => Tips;
        [JsonIgnore] public string[] AxisChoiceChannelU => Tips;

        [JsonIgnore] public string ZName => Z;
        [JsonIgnore] public string ArmXName => X;
        [JsonIgnore] public string ArmYName => Y;
        [JsonIgnore] public string PName => RoleAxis("P");
        [JsonIgnore] public string AxisTip => RoleAxis("P");
        [JsonIgnore] public string PumpName => RoleAxis("P");
        [JsonIgnore] public string _GantryAxis => RoleAxis("Gantry");
        [JsonIgnore] public string ScanAxisName => RoleAxis("Scan");
        [JsonIgnore] public string HeightAxisName => RoleAxis("Height");
        [JsonIgnore] public string FullTrayZName => RoleAxis("FullTrayZ");
        [JsonIgnore] public string PipetteYAxis => RoleAxis("PipetteY");
        [JsonIgnore] public string TipBase => RoleAxis("TipBase");
        [JsonIgnore] public string PlateName => RoleAxis("Plate");
        [JsonIgnore] public string TipSensorAxis => RoleAxis("TipSensor");

        [JsonIgnore] public string GripperName => GripperAxisName;
        [JsonIgnore] public string MainHand => GripperAxisName;
        [JsonIgnore] public string LoadGripperName => GripperAxisName;
        [JsonIgnore] public string GripperSetName => GripperAxisName;
        [JsonIgnore] public string GripperZ => GripperZAxisName;
        [JsonIgnore] public string AxisGripperZ => GripperZAxisName;
        [JsonIgnore] public string GripperZName => GripperZAxisName;
        [JsonIgnore] public string GripperXName => GripperXAxisName;
        [JsonIgnore] public string AxisGripperX => GripperXAxisName;
        [JsonIgnore] public string AxisGripX => GripperXAxisName;
        [JsonIgnore] public string GripperAxisX => GripperXAxisName;
        [JsonIgnore] public string GripperYAxisName => RoleAxis("GripperY");
        [JsonIgnore] public string GripperYAxis => RoleAxis("GripperY");
        [JsonIgnore] public string AxisGripY => RoleAxis("GripperY");
        [JsonIgnore] public string GripperY => RoleAxis("GripperY");
        [JsonIgnore] public string GripperAxisY => RoleAxis("GripperY");
        [JsonIgnore] public string GripperRotateAxisName => RoleAxis("GripperRotate");
        [JsonIgnore] public string GripperAngleAxisName => RoleAxis("GripperRotate");
        [JsonIgnore] public string GripperRotate => RoleAxis("GripperRotate");
        [JsonIgnore] public string GripperOpenAxisName => GripperAxisName;
        [JsonIgnore] public string GripperMotorName => GripperAxisName;
        [JsonIgnore] public string GripperClawName => GripperAxisName;
        [JsonIgnore] public string GripperClampAxisName => GripperAxisName;
        [JsonIgnore] public string GripperClamp => GripperAxisName;
        [JsonIgnore] public string GripperAxisA => GripperAxisName;
        [JsonIgnore] public string GripperAxisB => GripperAxisName;

        [JsonIgnore] public int ArmNo => Id;
        [JsonIgnore] public string[] ChannelZs => Tips;
        [JsonIgnore] public string Z1 => RoleAxis("Z1");
        [JsonIgnore] public string Z2 => RoleAxis("Z2");

        /// <summary>Switches a channel's gripper output: only channels of this arm answer.</summary>
        public bool GripABDeviceIoCtrlS(string channel, string output, bool on, System.Threading.CancellationToken token)
            => !token.IsCancellationRequested && Array.IndexOf(AxisChoiceChannelS, channel) >= 0;

        /// <summary>Where channel <paramref name="channel"/> (1-based) stands when the first channel is at <paramref name="first"/>.</summary>
        public Point3D GetTipPoint(Point3D first, int channel) => new Point3D(first.X, first.Y + (channel - 1) * ChannelPitch, first.Z, first.R);
    }
}
