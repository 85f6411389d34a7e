// Stand-in for the maker's DriverLibrary.AxisSet: the axis names the base machine's gripper, Choice,
// Coating and DistanceMeasure jobs read. Each reads the set's configured X/Y/Z/tips/gripper entries or,
// for a further axis, its Roles entry (config/<ModelType>/); a role the config lacks gives null.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace DriverLibrary
{
    public partial class AxisSet
    {
        /// <summary>Offset of this arm from arm 1 (config).</summary>
        public float OffsetX { get; set; }
        public float OffsetY { get; set; }
        public float OffsetZ { get; set; }

        [JsonIgnore] public int Index => Id;
        [JsonIgnore] public string CAxes => X;
        [JsonIgnore] public string SAxes => Y;
        [JsonIgnore] public string ZAxes => Tips.FirstOrDefault();
        [JsonIgnore] public string BAxes => RoleAxis("B");
        [JsonIgnore] public string Jaw => GripperAxisName;
        [JsonIgnore] public string GAxes => Gripper;
        [JsonIgnore] public string GripperId => Gripper;

        [JsonIgnore] public string X_AxisName => X;
        [JsonIgnore] public string X_Axis => X;
        [JsonIgnore] public string Axis_X_Name => X;
        [JsonIgnore] public string Xaios => X;
        [JsonIgnore] public string ArmXAxisNames => X;
        [JsonIgnore] public string RightArmName => X;
        [JsonIgnore] public string Y_AxisName => Y;
        [JsonIgnore] public string Y_Axis => Y;
        [JsonIgnore] public string Axis_Y_Name => Y;
        [JsonIgnore] public string Yaios => Y;
        [JsonIgnore] public string ArmYAxisName => Y;
        [JsonIgnore] public string LeftArmName => Y;
        [JsonIgnore] public string Z_AxisName => Z;
        [JsonIgnore] public string Axis_Z_Name => Z;
        [JsonIgnore] public string ArmZName => Z;
        [JsonIgnore] public string PipetteZAxisName => Z;
        [JsonIgnore] public string Z1Axis => Z;
        [JsonIgnore] public string r => R;
        [JsonIgnore] public string WAxisName => W;

        [JsonIgnore] public string[] Tip_Axis => Tips;
        [JsonIgnore] public string[] TipAxisNames => Tips;
        [JsonIgnore] public string[] Tool => Tips;
        [JsonIgnore] public string[] PolygonTAxises => Tips;
        [JsonIgnore] public string[] TipAxises => Tips;
        [JsonIgnore] public string ToolZAxis => Tips.FirstOrDefault();
        [JsonIgnore] public string TipBase_Axis => RoleAxis("TipBase");
        [JsonIgnore] public string ArmZAxis => Z;
        [JsonIgnore] public string TipName => Tips.FirstOrDefault();
        [JsonIgnore] public string tipMoundName => Tips.FirstOrDefault();
        [JsonIgnore] public string Axis_Z_Name_Tips => Tips.FirstOrDefault();
        [JsonIgnore] public string Axis_Zt_Name => Tips.FirstOrDefault();
        [JsonIgnore] public string DyyTip => Tips.FirstOrDefault();
        [JsonIgnore] public string GroupName => Tips.FirstOrDefault();

        [JsonIgnore] public string Gripper_Axis => GripperAxisName;
        [JsonIgnore] public string GripperJawAxisName => GripperAxisName;
        [JsonIgnore] public string FingerAxisName => GripperAxisName;
        [JsonIgnore] public string GripperGAxisName => GripperAxisName;

        [JsonIgnore] public string Y2_AxisName => RoleAxis("Y2");
        [JsonIgnore] public string Z2_AxisName => RoleAxis("Z2");
        [JsonIgnore] public string Z3Axis => RoleAxis("Z3");
        [JsonIgnore] public string OptionAxisName => RoleAxis("Option");
        [JsonIgnore] public string PlateYAxisName => RoleAxis("PlateY");
        [JsonIgnore] public string LiftAxisName => RoleAxis("Lift");
        [JsonIgnore] public string Axis_Yg_Name => RoleAxis("GripperY");
        [JsonIgnore] public string GripperHeightAxis => RoleAxis("GripperHeight");
        [JsonIgnore] public string QAxisName => RoleAxis("Q");
        [JsonIgnore] public string GripperQAxisName => RoleAxis("GripperQ");
        [JsonIgnore] public string SpanAxisName => RoleAxis("Span");
        [JsonIgnore] public string ArmMachingSelAsixName => RoleAxis("Option");
        [JsonIgnore] public IEnumerable<string> GetOtherHeightAxisNames => new[] { RoleAxis("OtherZ") }.Where(n => n != null);

        /// <summary>Every axis of the arm: X, Y, Z and the axes its roles name.</summary>
        [JsonIgnore] public IEnumerable<string> AllAxisNames => new[] { X, Y, Z }.Concat(Roles.Values).Where(n => !string.IsNullOrEmpty(n)).Distinct();

        /// <summary>Axis slots 1-3 are X, Y, Z; slot 4 is the gripper axis.</summary>
        [JsonIgnore] public Dictionary<Constants.AxisEnum, string> AxisNameMap => new Dictionary<Constants.AxisEnum, string>
        {
            [Constants.AxisEnum.Axis1] = X, [Constants.AxisEnum.Axis2] = Y, [Constants.AxisEnum.Axis3] = Z, [Constants.AxisEnum.Axis4] = GripperAxisName,
        };
    }
}
