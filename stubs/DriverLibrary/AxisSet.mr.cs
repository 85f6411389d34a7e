// Stand-in for the maker's DriverLibrary.AxisSet: the role names the mRNA machine reads, from config/mRNA/Components.json.
namespace DriverLibrary
{
    public partial class AxisSet
    {
        /// <summary>The Z axes homed first.</summary>
        public string[] Keys { get; set; } = new string[0];
        /// <summary>The track axes, homed in name order.</summary>
        public string[] TrkList { get; set; } = new string[0];
        /// <summary>The channel axes that travel with this set (the first is checked against its range).</summary>
        public string[] OtherParams { get; set; } = new string[0];
        public string[] CarrierNeedles { get; set; } = new string[0];
        public string ParentAxis { get; set; }
        public string CarrierX { get; set; }
        public string CarrierZ { get; set; }
        public string CarrierR { get; set; }
        public string CarrierGripper { get; set; }
        public string CarrierGripperZ { get; set; }
        public string GripperWringAxisName { get; set; }
        /// <summary>The arm's X axis and the axis its Mix/Dispense treat as Y (Roles "X1", "X2").</summary>
        [Newtonsoft.Json.JsonIgnore] public string X1 => RoleAxis("X1");
        [Newtonsoft.Json.JsonIgnore] public string X2 => RoleAxis("X2");
        [Newtonsoft.Json.JsonIgnore] public string[] TipYs => TipYAxisNames;
        [Newtonsoft.Json.JsonIgnore] public string[] TipZs => TipZAxisNames;
        public string GripperFinger { get; set; }
    }
}
