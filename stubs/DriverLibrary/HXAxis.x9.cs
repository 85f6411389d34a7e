// Stand-in for the maker's DriverLibrary.HXAxis: the motor behind the axis and its position in mm (X9 jobs).
using System.Linq;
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
        /// <summary>The axis's motion state: its current velocity (0 unless it runs).</summary>
        [Newtonsoft.Json.JsonIgnore] public HXAxisState MotionState => new HXAxisState { IsAlarm = IsAlarm, State = IsAlarm ? 2 : IsRun ? 1 : 0, currentVelocity = Velocity };
        [Newtonsoft.Json.JsonIgnore] public float ArmZPos => Position;
        /// <summary>A channel axis away from its top (0) is brought along before the arm moves.</summary>
        [Newtonsoft.Json.JsonIgnore] public bool ArmZEnabled => Position > 0f;
        /// <summary>Read as a number, an axis gives its position.</summary>
        public static explicit operator float(HXAxis axis) => axis.Position;
        /// <summary>Reference position of the axis, its number on its card, and its travel (the upper limit).</summary>
        public float ReferencePos { get; set; }
        public int SerialNo { get; set; }
        [Newtonsoft.Json.JsonIgnore] public float EncUnitsPerUser => MaxPos;
        [Newtonsoft.Json.JsonIgnore] public float position => Position;
        [Newtonsoft.Json.JsonIgnore] public float ReferencePosition => ReferencePos;
        /// <summary>The calibrated reference position of the axis (config ReferencePos).</summary>
        public float GetCalibrationPosition() => ReferencePos;
        /// <summary>Where a break axis parks between moves (config).</summary>
        public float SeparatePosition { get; set; }
        /// <summary>Whether the channel on this axis holds a tip (false when the axis carries none).</summary>
        [Newtonsoft.Json.JsonIgnore] public bool bHas => Singleton<global::DriverManager.DriverLibrary.ComponentsManager>.Instance.ComponentDic.Values
            .OfType<global::DriverManager.TipsComp>().Select(c => c.GetTip(Name)).FirstOrDefault(t => t != null)?.HasTip ?? false;
    }
}
