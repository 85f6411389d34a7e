// Stand-in for the maker's DriverLibrary.HXCommunicationMachine: the controller behind a component's axes.
namespace DriverLibrary
{
    public partial class HXCommunicationMachine
    {
        private readonly ComponentBase _owner;
        public HXCommunicationMachine(ComponentBase owner) { _owner = owner; }
        /// <summary>Moves one axis of the component (range-checked by the axis).</summary>
        public bool MoveAbs(string axisName, float position) => _owner != null && _owner.MoveAxis(axisName, position);
    }
}
