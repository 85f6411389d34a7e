// Stand-in for the maker's DriverLibrary.HXAxis: the further views of one simulated axis the base machine's
// gripper, Choice, Coating and DistanceMeasure jobs read. They read the same name and position, the role
// flags set in config, and the names of the arm (axis set) the axis belongs to.
using System.Linq;
using Newtonsoft.Json;

namespace DriverLibrary
{
    public partial class HXAxis
    {
        public int Index { get; set; }
        public AxisFunctionRole Role { get; set; }
        public bool ArmYForGripper { get; set; }
        public bool ArmZMoveForGripper { get; set; }
        public bool isOnArm { get; set; }
        public bool IsAxisX2 { get; set; }
        public bool IsGripperEqualWidth { get; set; }
        public bool IsGripperWidth { get; set; }

        [JsonIgnore] public HXAxis AxisDef => this;
        [JsonIgnore] public float CurPosition => Position;
        [JsonIgnore] public float CurPoint => Position;
        [JsonIgnore] public float CurrentPosValue => Position;
        [JsonIgnore] public float CurrentPosition => Position;
        [JsonIgnore] public float Range => MaxPos - MinPos;
        [JsonIgnore] public float SoftLimitMax => MaxPos;
        [JsonIgnore] public float SoftLimitMin => MinPos;
        public float GetCurrentPosition() => Position;
        public float GetCurPosition() => Position;
        public float GetActualPosition() => Position;
        public bool HasTag(AxisType type) => AxisType == type;
        public float GetCurrentValue() => Position;

        /// <summary>The arm whose X, Y, Z, tips or roles name this axis.</summary>
        private AxisSet Arm => DriverManager.AxesComp.CurrentInstance?.AxisSets.FirstOrDefault(s =>
            s.X == Name || s.Y == Name || s.Z == Name || s.R == Name || s.Tips.Contains(Name) || s.Roles.ContainsValue(Name));
        public string GetXName() => Arm?.X;
        public string GetYName() => Arm?.Y;
        public string GetZName() => Arm?.Z;
        public string GetName() => Arm?.Tips.FirstOrDefault();
        public string GetXOfGripperName() => Arm?.GripperXAxisName;
        public string GetGripperName() => Arm?.Gripper;
    }
}
