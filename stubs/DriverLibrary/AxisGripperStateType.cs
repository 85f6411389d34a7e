// Stand-in for the maker's DriverLibrary.AxisGripperStateType: the work state of a gripper, read from its axis.
namespace DriverLibrary
{
    public enum AxisGripperStateType
    {
        UnInitialized,
        Initialized,
        Alarm
    }
}
