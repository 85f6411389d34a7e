// Stand-in for the maker's DriverLibrary.HXSingleAxis: one axis of a component seen as its own device;
// ParentMachine is the component that drives it.
namespace DriverLibrary
{
    public partial class HXSingleAxis
    {
        private readonly HXAxis _axis;
        private readonly ComponentBase _owner;
        public HXSingleAxis(HXAxis axis, ComponentBase owner) { _axis = axis; _owner = owner; }
        public string AxisName => _axis.Name;
        public object ParentMachine => new HXCommunicationMachine(_owner);
        public float AccTime { get; set; }
        public float DcAcc { get; set; }
    }
}
