// Stand-in for the maker's gripper cup settings: the cup's thickness (Pitch) under the X9 gripper (config).
namespace DriverLibrary
{
    public partial class GripperCup
    {
        public float Pitch { get; set; }
    }
}
