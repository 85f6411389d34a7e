// Stand-in for the maker's DriverLibrary.HXGripper (mRNA members): the gripper Z beyond which the head must avoid it and its open width (config).
namespace DriverLibrary
{
    public partial class HXGripper
    {
        public float FixedPos { get; set; }
        public float GripWidth { get; set; }
    }
}
