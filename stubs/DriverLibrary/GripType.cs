// Stand-in for the maker's DriverLibrary.GripType: the kinds of gripper (HXGripper.GripType).
namespace DriverLibrary
{
    public static class GripType
    {
        /// <summary>A gripper that holds tips: it is open below its open position.</summary>
        public const int TipGripper = 3;
    }
}
