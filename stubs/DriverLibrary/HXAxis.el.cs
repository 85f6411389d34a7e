// Stand-in for the maker's DriverLibrary.HXAxis: the Elisa place's axis settings (config).
namespace DriverLibrary
{
    public partial class HXAxis
    {
        /// <summary>Upper end of the axis's working width (the open width limit of a gripper axis, the rotary span).</summary>
        public float WZero0Pos { get; set; }
        /// <summary>Open width at zero; 0 marks a gripper axis whose travel needs the tips raised first.</summary>
        public float ZeroOpenW { get; set; }
        /// <summary>Set for the second axis of a double gripper.</summary>
        public bool IsEnableDblGripper { get; set; }
        /// <summary>The axis's parameters (the Elisa pick reads its zero offset through them).</summary>
        [Newtonsoft.Json.JsonIgnore] public HXAxis AxisParam => this;
        public float ZeroPosOffset { get; set; }
    }
}
