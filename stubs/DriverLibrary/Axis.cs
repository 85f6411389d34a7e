// Stand-in for the maker's DriverLibrary.Axis: the generic component view of an axis
// (ComponentBase.GetComponentValue<Axis>), which converts to the axis itself.
namespace DriverLibrary
{
    public partial class Axis
    {
        public HXAxis Value { get; }
        public Axis(HXAxis value) { Value = value; }
        public static explicit operator HXAxis(Axis axis) => axis?.Value;
    }
}
