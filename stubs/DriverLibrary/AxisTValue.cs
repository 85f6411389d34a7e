// Stand-in for the maker's DriverLibrary.AxisTValue: a pipetting channel's Z axis, which may carry an
// electromagnet (Magnet, from config/<ModelType>/Components.json). The tips component's axes are of this type.
namespace DriverLibrary
{
    public partial class AxisTValue : HXAxis
    {
        public bool Magnet { get; set; }
    }
}
