// Stand-in for the maker's DriverLibrary.GripperDirection: the way a gripper's jaw travels to reach home.
namespace DriverLibrary
{
    public enum GripperDirection
    {
        Forward,
        Backward
    }
}
