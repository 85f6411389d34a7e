// Stand-in for the maker's DriverLibrary.HXAxis (mRNA members): the position under its other names, the axis's alias
// (its name unless config gives one) and its settings (range, origin and negative limit from its configured range).
namespace DriverLibrary
{
    public partial class HXAxis
    {
        private string alias;
        [Newtonsoft.Json.JsonIgnore] public float AxisPosition => Position;
        [Newtonsoft.Json.JsonIgnore] public float CurrentMachinePos => Position;
        public string Alias { get => alias ?? Name; set => alias = value; }
        [Newtonsoft.Json.JsonIgnore] public HXAxisSetting AxisSetting => new HXAxisSetting { LogicMachineRange = MaxPos, OrignPos = HomePosition, LimitNegPosValue = MinPos };
    }

    /// <summary>An axis's settings.</summary>
    public partial class HXAxisSetting
    {
        public float LogicMachineRange { get; set; }
        public float OrignPos { get; set; }
        public float LimitNegPosValue { get; set; }
    }
}
