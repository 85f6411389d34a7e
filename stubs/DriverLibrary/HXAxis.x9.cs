// Stand-in for the maker's DriverLibrary.HXAxis: the motor behind the axis and its position in mm (X9 jobs).
namespace DriverLibrary
{
    public partial class HXAxis
    {
        [Newtonsoft.Json.JsonIgnore] public HXAxis ownAxis => this;
        public float GetPosMmM() => Position;
        /// <summary>Feedback position in the deck frame: where the axis stands.</summary>
        [Newtonsoft.Json.JsonIgnore] public float FdbkPosInCoord => Position;
        /// <summary>The axis's id: its name.</summary>
        [Newtonsoft.Json.JsonIgnore] public string ID => Name;
        /// <summary>Number of the gripper the axis carries (0: none; config).</summary>
        public int GripperID { get; set; }
    }
}
