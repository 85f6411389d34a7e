// Stand-in for the maker's DriverLibrary.HXGripper (MITAFEN members): home direction and jaw limits from config.
namespace DriverLibrary
{
    public partial class HXGripper
    {
        /// <summary>The way the jaw travels to home (config).</summary>
        public GripperDirection HomeDirection { get; set; }
        /// <summary>Jaw opening at home (config).</summary>
        public float HomeLength { get; set; }
        public float GetHomeLength() => HomeLength;
        /// <summary>Widest jaw opening: the top of the move range.</summary>
        public float GetMax() => MoveRange[MoveRange.Length - 1];
        /// <summary>How many jaws the gripper unit works with (config).</summary>
        public int GripperCount { get; set; } = 1;
        /// <summary>Second (small-object) reference width of the jaws (config); X is the first.</summary>
        public float XL { get; set; }
        [Newtonsoft.Json.JsonIgnore] public float WidthMm => X;
        [Newtonsoft.Json.JsonIgnore] public float MinWidthMm => XL;
    }
}
