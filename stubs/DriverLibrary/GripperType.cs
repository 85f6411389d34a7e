// Stand-in for the maker's DriverLibrary.GripperType: whether a gripper grips from inside or outside.
namespace DriverLibrary
{
    public enum GripperType { In, Out }
}
