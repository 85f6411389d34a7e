// Stand-in for the maker's DriverLibrary.AxisSet: the names the T200 arm uses (from config/T200/Components.json).
using Newtonsoft.Json;

namespace DriverLibrary
{
    public partial class AxisSet
    {
        [JsonIgnore] public string AxisXCtrlNm { get => X; set => X = value; }
        [JsonIgnore] public string AxisYCtrlNm { get => Y; set => Y = value; }
        [JsonIgnore] public string AxisZCtrlNm { get => Z; set => Z = value; }
        /// <summary>The gripper indexer axis (an axis of the grippers component).</summary>
        public string GripperCtrlNm { get; set; }
        /// <summary>The tip controller axis.</summary>
        public string TipCtrlNm { get; set; }
        /// <summary>The tip channel (tip mound) the arm works with.</summary>
        public string ActiveTipMoundNm { get; set; }
        /// <summary>The chamber's Y and Z axes and the gripper's up-down axis (Place).</summary>
        public string ChamberAxisY { get; set; }
        public string ChamberAxisZ { get; set; }
        public string GripperUpDownAxis { get; set; }
        [JsonIgnore] public string TipMoundName { get => ActiveTipMoundNm; set => ActiveTipMoundNm = value; }
    }
}
