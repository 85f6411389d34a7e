// Stand-in for the maker's DriverLibrary.AxisSet: the names the X3 rail arm uses for its axes (tip Z
// axes, R axis, gripper axes, work Z axis), from config/<ModelType>/Components.json.
using System.Linq;
using Newtonsoft.Json;

namespace DriverLibrary
{
    public partial class AxisSet
    {
        [JsonIgnore] public string[] AxisZNames => Tips;
        [JsonIgnore] public string AxisZName => Z;
        [JsonIgnore] public string AxisXName => X;
        public string RAxis { get; set; }
        public string ArmAxis { get; set; }
        public string GripperRAxis { get; set; }
        public string GripperXAxis { get; set; }
        public string GripperAxisZName { get; set; }
        public string WorkAxisZ { get; set; }
        [JsonIgnore] public string[] AllAxis => Tips;
        public string GripperTransferAxis { get; set; }
        public string GripperCorrectAxis { get; set; }
        public string PitchAxis { get; set; }
        /// <summary>The gripper's open/close axis of the X9 arm.</summary>
        public string GripAxisName { get; set; }
        [JsonIgnore] public string MainTipName => Tips.FirstOrDefault();
        public string GripperUpDownAxisName { get; set; }
        /// <summary>The gripper's Z1 axis and the arm X axis the X3 place parks.</summary>
        public string Z1AxisName { get; set; }
        [JsonIgnore] public string _X => X;
        [JsonIgnore] public int ArmId => Id;
        /// <summary>Distance between neighbouring channels of the arm.</summary>
        public float ChannelGap { get; set; } = 9f;

        /// <summary>Name of channel <paramref name="index"/> (1-based).</summary>
        public string GetTipName(int index) => Tips[index - 1];
    }
}
