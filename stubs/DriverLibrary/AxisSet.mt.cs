// Stand-in for the maker's DriverLibrary.AxisSet: the axis-name forms MachineSH reads; each reads the configured name.
using Newtonsoft.Json;

namespace DriverLibrary
{
    public partial class AxisSet
    {
        [JsonIgnore] public string NameX => X;
        [JsonIgnore] public string NameY => Y;
        [JsonIgnore] public string NameZ => Z;
        [JsonIgnore] public string NameOfZ => Z;
        [JsonIgnore] public string xAxisName => X;
        [JsonIgnore] public string yAxisName => Y;
        [JsonIgnore] public string zAxisName => Z;
        [JsonIgnore] public string[] tipNames => Tips;
        [JsonIgnore] public string[] axisNames => Tips;
        [JsonIgnore] public string[] AxisNameList => Tips;
        [JsonIgnore] public string[] ArmNames => Tips;
        [JsonIgnore] public string gripperName => Gripper;
        [JsonIgnore] public string GrippersName => Gripper;
        [JsonIgnore] public string NameOfGripper => Gripper;
        [JsonIgnore] public string NameOfGripperZ => GripperZAxisName;
        [JsonIgnore] public string gripperZAxisName => GripperZAxisName;
        public string CloseJawAxisName { get; set; }
        public string clampAxisName { get; set; }
        public string rAxisName { get; set; }
        public string PlatformZAxisName { get; set; }
        public string SpacingAxisName { get; set; }
        [JsonIgnore] public string SpanAxis => SpacingAxisName;
        [JsonIgnore] public string spanAxisName => SpacingAxisName;
        public string NameOfStep { get; set; }
        /// <summary>The arm's tip-container Z axis.</summary>
        public string Tip { get; set; }
        public string HGap { get; set; }
        public string VGap { get; set; }
        /// <summary>Axis names of one role (ExceptionKeys.Z_AXIS gives the tip Z axes).</summary>
        public string[] GetAxesName(string role) => Roles.TryGetValue(role, out string name) ? new[] { name } : Tips;
        public float GetCurPosition(string name) => GetAxis(name)?.Position ?? 0f;
    }
}
