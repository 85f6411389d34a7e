// Stand-in for the maker's DriverLibrary.AxisSet: the Elisa arm's gripper width axis (role "GripperWidth" in config).
namespace DriverLibrary
{
    public partial class AxisSet
    {
        [Newtonsoft.Json.JsonIgnore] public string GripperWidthAxis => RoleAxis("GripperWidth");
    }
}
namespace DriverLibrary
{
    // The Elisa mix's gripper turn axis, second Y (gripper Y travel) and plate lift (Roles in config).
    public partial class AxisSet
    {
        [Newtonsoft.Json.JsonIgnore] public string GripperTAxisName => RoleAxis("GripperT");
        [Newtonsoft.Json.JsonIgnore] public string SecondYAxisName => RoleAxis("SecondY");
        [Newtonsoft.Json.JsonIgnore] public string PlateAxisName => RoleAxis("Plate");
    }
}
namespace DriverLibrary
{
    // The Elisa place: the arm's rotary axis, the gripper release axis, the pipetting lock axis and
    // the gripper axes (Roles / GripperAxes in config).
    public partial class AxisSet
    {
        [Newtonsoft.Json.JsonIgnore] public string RotaryAxisName => RoleAxis("Rotary");
        [Newtonsoft.Json.JsonIgnore] public string ReleaseAxisName => RoleAxis("Release");
        [Newtonsoft.Json.JsonIgnore] public string PipAxisName => RoleAxis("Pip");
        public string[] GripperAxisNames { get; set; } = new string[0];
    }
}
namespace DriverLibrary
{
    // The Elisa pick's drop axis (role "Drop" in config).
    public partial class AxisSet
    {
        [Newtonsoft.Json.JsonIgnore] public string DropAxisName => RoleAxis("Drop");
    }
}
