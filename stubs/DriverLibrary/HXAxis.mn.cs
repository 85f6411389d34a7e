// Stand-in for the maker's DriverLibrary.HXAxis: the further views of one simulated axis the
// NucleicAcid_1/NucleicAcid_2/mRNA machines read; all of them read the same position and range.
using Newtonsoft.Json;

namespace DriverLibrary
{
    public partial class HXAxis
    {
        /// <summary>Set in config for axes that belong to a gripper.</summary>
        public bool IsForGripper { get; set; }
        /// <summary>Role flags of the axis, from config.</summary>
        public HXAxisTag Tag { get; set; } = new HXAxisTag();
        [JsonIgnore] public float Pos => Position;
        [JsonIgnore] public float CurrentPos => Position;
        [JsonIgnore] public float CurrentPrecent => Position;
        [JsonIgnore] public float ActualLocation => Position;
        [JsonIgnore] public float AxisRange => MaxPos;
        [JsonIgnore] public HXAxis Dgn => this;
        [JsonIgnore] public HXAxis AxisStatus => this;
        [JsonIgnore] public HXAxisLimit Limit => new HXAxisLimit { Forward = MaxPos, Backward = MinPos };
        /// <summary>Motor index of the axis on its card, from config.</summary>
        public int AxisIndex { get; set; }
        public string ShortName { get; set; }
        public bool TestOrigin { get; set; }
        /// <summary>Height the channels keep clear of this axis' carriage, from config.</summary>
        public float TipAvoidHeight { get; set; }
        /// <summary>The last target sent to the axis; equal to the position, as every move lands at once.</summary>
        [JsonIgnore] public bool isSend => true;
        [JsonIgnore] public string name => Name;
        [JsonIgnore] public float RealPos => Position;
        [JsonIgnore] public float RealSend => Position;
        [JsonIgnore] public float MachinePosition => Position;
        [JsonIgnore] public float MeasuredPos => Position;
        [JsonIgnore] public float CurrPos => Position;
        [JsonIgnore] public float AxisCurTargetPos => Position;
        [JsonIgnore] public float AxisCurPos => Position;
        [JsonIgnore] public float PosNow => Position;
        [JsonIgnore] public double XUserValue => Position;
        [JsonIgnore] public float HomePos => 0f;
        [JsonIgnore] public float HomePosition => 0f;
        [JsonIgnore] public float SafePosition => SafePos;
        [JsonIgnore] public float UpperLimitValue => MaxPos;
        [JsonIgnore] public float MaxPosition => MaxPos;
        [JsonIgnore] public float LimitPostive => MaxPos;
        public float GetCurrentPos() => Position;
        public float GetPositionMin() => MinPos;
        public float GetPositionMax() => MaxPos;
        public float CurrentValue() => Position;
        public float GetAxisPosition() => Position;
    }

    public partial class HXAxisTag
    {
        public bool IsZAxis { get; set; }
        public bool IsDToepeningAxis { get; set; }
    }

    public partial class HXAxisLimit
    {
        public float Forward { get; set; }
        public float Backward { get; set; }
    }
}
