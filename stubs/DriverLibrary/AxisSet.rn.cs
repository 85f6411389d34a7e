// Stand-in for the maker's DriverLibrary.AxisSet (mRNA members): the gripper's width axis and the arm's rotate axis (config).
namespace DriverLibrary
{
    public partial class AxisSet
    {
        public string GripperWidthAxisName { get; set; }
        public string RotateAxisName { get; set; }
    }
}
