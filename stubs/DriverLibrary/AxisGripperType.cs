// Stand-in for the maker's DriverLibrary.AxisGripperType: the kind of a gripper-card gripper (Get: a channel's tip grabber).
namespace DriverLibrary
{
    public enum AxisGripperType
    {
        None,
        Get,
        Put
    }
}
